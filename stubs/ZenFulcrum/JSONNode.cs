// Stand-in for ZenFulcrum Embedded Browser's JSONNode: a JavaScript value returned by the page; here only
// string values, readable through the string cast.
namespace ZenFulcrum.EmbeddedBrowser
{
    public class JSONNode
    {
        private readonly object value;

        public JSONNode(object value)
        {
            this.value = value;
        }

        public static explicit operator string(JSONNode node)
        {
            return node == null || node.value == null ? null : node.value.ToString();
        }
    }
}
