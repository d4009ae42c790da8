/*
 * Splits a single T-SQL SELECT into text fragments with the ScriptDom parser: select list, FROM,
 * joins, WHERE, GROUP BY, HAVING and ORDER BY. Parse builds the syntax tree, reads each clause
 * node and turns it back into source text with GetString, which concatenates the node's tokens.
 * Clause keywords such as FROM and WHERE stay in the returned text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using System.IO;
using System.Text.RegularExpressions;

namespace Fenberel.Core.Helpers
{
    public class SelectParser
    {
        /// <summary>
        /// The lazy FROM group stops at the first uppercase JOIN. So "FROM A INNER JOIN B ON ..."
        /// gives From "FROM A INNER " and Joins "JOIN B ON ...". A lowercase join is not split.
        /// </summary>
        private Regex patronSplitJoin = new Regex(@"(?<From>FROM.*?)(?<Joins>JOIN.*)");

        public void Parse(string sqlSelect, out string fields, out string from, out string joins,
           out string groupby, out string where, out string having, out string orderby)
        {

            // The false argument turns quoted identifiers off for the SQL 2008 grammar, and CRLF
            // pairs are flattened to spaces before parsing.
            var parser = new TSql100Parser(false);
            sqlSelect = sqlSelect.Replace("\r\n", " ");
            IList<ParseError> errors;
            TextReader reader = new StringReader(sqlSelect);
            TSqlFragment cpfResult = parser.Parse(reader, out errors);
            fields = string.Empty;
            from = string.Empty;
            joins = string.Empty;
            groupby = string.Empty;
            @where = string.Empty;
            orderby = string.Empty;
            having = string.Empty;
            // All out values are already empty at this point, and any parse error aborts the call
            // with the error messages joined by commas.
            if (errors.Count > 0)
            {
                var strerror = string.Join(", ", errors.Select(e => e.Message));
                throw new Exception("Error al parsear sentencia SQL. Detalle de errores: " + strerror);
            }

            try
            {
                // Expects the first statement of the first batch to be a SELECT whose query is a
                // plain QuerySpecification; otherwise a cast gives null and the member access
                // throws. Absent clauses give null nodes, which GetString turns into empty
                // strings.
                QueryExpression script = ((cpfResult as TSqlScript).Batches[0].Statements[0] as SelectStatement).QueryExpression;
                from = ((script as QuerySpecification).FromClause.GetString());
                if (patronSplitJoin.IsMatch(from))
                {
                    var resultado = patronSplitJoin.Matches(from).Cast<Match>().ToList();
                    from = resultado[0].Groups["From"].Value;
                    joins = resultado[0].Groups["Joins"].Value;
                }
                where = ((script as QuerySpecification).WhereClause.GetString());
                List<string> selectList = new List<string>();
                foreach (var item in (script as QuerySpecification).SelectElements)
                {
                    selectList.Add(item.GetString());
                }
                // Select elements are rejoined with ", " in their original order.
                fields = string.Join(", ", selectList.ToArray());
                groupby = (script as QuerySpecification).GroupByClause.GetString();
                having = (script as QuerySpecification).HavingClause.GetString();
                orderby = ((((cpfResult as TSqlScript).Batches[0].Statements[0] as SelectStatement).QueryExpression.OrderByClause).GetString());
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }

    public static class Extension
    {
        /// <summary>
        /// Rebuilds a node's source text by appending every token from its first index to its last,
        /// inclusive, so inner whitespace and comments are kept; a null node gives an empty string.
        /// </summary>
        [CLSCompliant(false)]
        public static string GetString(this TSqlFragment statement)
        {
            string sReturn = string.Empty;
            if (statement == null) return string.Empty;
            for (int i = statement.FirstTokenIndex; i <= statement.LastTokenIndex; i++)
            {
                sReturn += statement.ScriptTokenStream[i].Text;
            }
            return sReturn;
        }
    }
}
