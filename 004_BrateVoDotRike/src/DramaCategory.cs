namespace BrateVo.DotRike
{
    /// <summary>
    /// Kinds of drama; the id of a DramaMaster is its category.
    /// </summary>
    public enum DramaCategory
    {
        GiftFromFairy = 1,
        HintLabel = 2,
        CreditFinish = 3,
        RancherTalk = 4,
    }
}
