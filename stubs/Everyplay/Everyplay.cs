// Stand-in for the Everyplay SDK (gameplay recording and sharing): nothing is recorded or shared.
using UnityEngine;

public class Everyplay : MonoBehaviour
{
    public static bool IsRecordingSupported() { return false; }

    public static void SetMetadata(string key, object val) { }

    public static void StartRecording() { }

    public static void StopRecording() { }

    public static void Show() { }

    public static void ShowSharingModal() { }
}
