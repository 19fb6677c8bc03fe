/// <summary>
/// A view or system that plays sounds, through AudioConsumerExtensions.
/// </summary>
public interface IAudioConsumer
{
}
