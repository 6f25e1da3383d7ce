// Stand-in for Unity's TextAsset: a text file asset (the host registers it in Resources with its text).
namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset() : this(string.Empty) { }

        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
        public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(text);
    }
}
