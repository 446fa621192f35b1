/*
 * Turns a Uri's query into a name-to-value dictionary: it drops the leading '?', splits on '&'
 * while skipping empty pieces, then splits each piece at its first '='.
 */
using System;
using System.Collections.Generic;

namespace dalveTro.Domain.Extensions
{
    /// <summary>
    /// UriExtensions.
    /// </summary>
    public static class UriExtensions
    {
        /// <summary>
        /// The query string's parameters by name, values unescaped.
        /// </summary>
        public static Dictionary<string, string> ParseQueryString(this Uri uri)
        {
            var parametros = new Dictionary<string, string>();
            foreach (var parte in uri.Query.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var par = parte.Split(new[] { '=' }, 2);
                // A later duplicate name overwrites an earlier one, and a name with no '=' maps to
                // an empty string. For example, ?a=x+y&a=1&b gives a=1 and b empty. '+' becomes a
                // space only in values, and an escaped %2B still yields '+' because the swap runs
                // before unescaping.
                parametros[Uri.UnescapeDataString(par[0])] = par.Length > 1 ? Uri.UnescapeDataString(par[1].Replace('+', ' ')) : "";
            }
            return parametros;
        }
    }
}
