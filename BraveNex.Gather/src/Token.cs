namespace BraveNex.Gather
{
    using System;

    /// <summary>
    /// Cuts text at a delimiter; tokens are counted from 1.
    /// </summary>
    public static class Token
    {
        public static string First(string text)
        {
            return Get(text, 1, " ");
        }

        public static string Get(string text, int n, string delimiter)
        {
            string[] tokens = text.Split(new string[] { delimiter }, StringSplitOptions.None);
            return n <= tokens.Length ? tokens[n - 1] : string.Empty;
        }

        public static string After(string text, int n, string delimiter)
        {
            // The last of the n + 1 parts holds all the text after the n-th delimiter.
            string[] tokens = text.Split(new string[] { delimiter }, n + 1, StringSplitOptions.None);
            return n < tokens.Length ? tokens[n] : string.Empty;
        }
    }
}
