namespace BraveNex.Gather.Data
{
    using System.Text;

    public abstract class GatherProvider
    {
        /// <summary>
        /// Appends what the provider gathers for args to sb and returns the provider's exit code.
        /// </summary>
        public abstract int GatherNow(StringBuilder sb, string[] args);
    }
}
