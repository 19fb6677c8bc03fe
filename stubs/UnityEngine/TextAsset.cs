// Stand-in for the Unity engine (UnityEngine.TextAsset): a raw data asset; placeholders are empty.
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset()
        {
        }

        public TextAsset(string text)
        {
            bytes = Encoding.UTF8.GetBytes(text);
        }

        public byte[] bytes { get; internal set; } = new byte[0];

        public string text { get { return Encoding.UTF8.GetString(bytes); } }
    }
}
