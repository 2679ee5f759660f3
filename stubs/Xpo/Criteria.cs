// Stands in for the XPO criteria language (CriteriaOperator.Parse): turns the criteria the program writes
// (members, ? parameters, = <> < >, And/Or/Not, IsNull(), Count()) into SQL with ? parameters.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace DevExpress.Data.Filtering
{
    public class CriteriaOperator
    {
        static readonly Regex Token = new Regex(@"\G\s*(?:\[(?<c>[^\]]+)\]|(?<w>[A-Za-z_]\w*)|(?<o><>|!=|<=|>=|[=<>()?]))\s*");
        internal string Sql;
        internal readonly List<object> Values = new List<object>();

        /// <summary>
        /// Quoted text and numeric literals such as 'x' or 5 do not match Token and throw
        /// ArgumentException here, whereas XPO's parser accepts literals.
        /// </summary>
        public static CriteriaOperator Parse(string criteria, params object[] parameters)
        {
            var r = new CriteriaOperator();
            var sb = new StringBuilder();
            var open = new Stack<string>();
            string fn = null;
            int p = 0, pos = 0;
            while (pos < criteria.Length)
            {
                Match m = Token.Match(criteria, pos);
                if (!m.Success)
                    throw new ArgumentException("Cannot parse criteria at " + pos + ": " + criteria);
                pos += m.Length;
                string w = m.Groups["w"].Value.ToUpperInvariant(), o = m.Groups["o"].Value;
                if (m.Groups["c"].Success)
                    sb.Append('[').Append(m.Groups["c"].Value).Append(']');
                else if (w == "AND" || w == "OR" || w == "NOT" || w == "NULL")
                    sb.Append(' ').Append(w).Append(' ');
                else if (w != "" && pos < criteria.Length && criteria[pos] == '(')
                    fn = w == "ISNULL" || w == "COUNT" ? w : throw new NotSupportedException("Function " + m.Groups["w"].Value);
                else if (w != "")
                    sb.Append('[').Append(m.Groups["w"].Value).Append(']');
                else if (o == "?")
                {
                    sb.Append('?');
                    r.Values.Add(parameters[p++]);
                }
                else if (o == "(")
                {
                    open.Push(fn);
                    sb.Append(fn == "COUNT" ? "COUNT(" : "(");
                    fn = null;
                }
                else if (o == ")")
                {
                    string f = open.Pop();
                    sb.Append(f == "ISNULL" ? " IS NULL)" : f == "COUNT" && sb[sb.Length - 1] == '(' ? "*)" : ")");
                }
                else
                    sb.Append(o == "!=" ? "<>" : o);
            }
            r.Sql = sb.ToString();
            return sb.Length == 0 ? null : r;
        }
    }
}
