namespace MojoSharp.Utils
{
    public static class StringExtensions
    {
        private const string CloneSufix = "(Clone)";

        // Name of an instantiated GameObject without the "(Clone)" that Unity appends, so scripts can use the prefab name
        public static string RemoveCloneSufix(this string name)
        {
            if (name == null)
            {
                return null;
            }

            var trimmed = name.TrimEnd();
            return trimmed.EndsWith(CloneSufix) ? trimmed.Substring(0, trimmed.Length - CloneSufix.Length).TrimEnd() : name;
        }
    }
}
