/*
 * Option menu entries numbered 1 to 14 without gaps. The values are explicit, so reordering the
 * names leaves each entry's number unchanged.
 */
namespace BrateVo.DotRike
{
    public enum OptionMenuType
    {
        HideAdBanner = 1,
        SoundSetting = 2,
        SocialSignin = 3,
        PushNotification = 4,
        Support = 5,
        Credit = 6,
        Opening = 7,
        Ending = 8,
        SelectLanguage = 9,
        Restore = 10,
        Everyplay = 11,
        OpenUrl = 12,
        HowToPlay = 13,
        PrivacyPolicy = 14,
    }
}
