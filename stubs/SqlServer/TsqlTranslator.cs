// Part of the SQL Server stand-in: rewrites the T-SQL the project sends into SQLite's dialect,
// only as far as the project's own SQL needs it. String literals are left as they are.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStandIn
{
    public static class TsqlTranslator
    {
        private const RegexOptions Options = RegexOptions.IgnoreCase;

        /// <summary>The statements of a batch, split at semicolons outside literals and brackets.</summary>
        public static List<string> SplitStatements(string sql)
        {
            List<string> statements = new List<string>();
            StringBuilder current = new StringBuilder();
            char quote = '\0';
            foreach (char c in sql)
            {
                if (quote != '\0')
                {
                    if (c == quote)
                    {
                        quote = '\0';
                    }
                }
                else if (c == '\'' || c == '"')
                {
                    quote = c;
                }
                else if (c == '[')
                {
                    quote = ']';
                }
                else if (c == ';')
                {
                    Add(statements, current);
                    continue;
                }
                current.Append(c);
            }
            Add(statements, current);
            return statements;
        }

        private static void Add(List<string> statements, StringBuilder current)
        {
            if (current.ToString().Trim().Length > 0)
            {
                statements.Add(current.ToString());
            }
            current.Clear();
        }

        /// <summary>The index of the parenthesis that closes the one at open.</summary>
        public static int MatchingParenthesis(string sql, int open)
        {
            int depth = 0;
            bool inLiteral = false;
            for (int i = open; i < sql.Length; i++)
            {
                char c = sql[i];
                if (c == '\'')
                {
                    inLiteral = !inLiteral;
                }
                else if (!inLiteral && c == '(')
                {
                    depth++;
                }
                else if (!inLiteral && c == ')' && --depth == 0)
                {
                    return i;
                }
            }
            throw new InvalidOperationException("Incorrect syntax: missing ')'.");
        }

        /// <summary>
        /// One statement in SQLite's dialect, with currentDatabase as SQLite's main; the other
        /// databases it names go into otherDatabases.
        /// </summary>
        public static string Translate(string statement, string currentDatabase, List<string> otherDatabases)
        {
            StringBuilder output = new StringBuilder();
            int position = 0;
            while (position < statement.Length)
            {
                int literal = statement.IndexOf('\'', position);
                string code = literal < 0 ? statement.Substring(position) : statement.Substring(position, literal - position);
                // N'...' is a Unicode literal in T-SQL; SQLite's literals already are.
                if (literal >= 0 && Regex.IsMatch(code, @"(^|\W)N$"))
                {
                    code = code.Substring(0, code.Length - 1);
                }
                output.Append(TranslateCode(code, currentDatabase, otherDatabases));
                if (literal < 0)
                {
                    break;
                }
                int end = literal + 1;
                while (end < statement.Length)
                {
                    if (statement[end] == '\'')
                    {
                        if (end + 1 < statement.Length && statement[end + 1] == '\'')
                        {
                            end += 2;
                            continue;
                        }
                        break;
                    }
                    end++;
                }
                end = Math.Min(end + 1, statement.Length);
                output.Append(statement, literal, end - literal);
                position = end;
            }
            string sql = output.ToString();

            if (Regex.IsMatch(sql, @"^\s*CREATE\s+TABLE\b", Options))
            {
                string key = Regex.IsMatch(sql, @"PRIMARY\s+KEY", Options) ? "" : " PRIMARY KEY AUTOINCREMENT";
                sql = Regex.Replace(sql, @"\[?\bint\b\]?\s+IDENTITY\s*\(\s*\d+\s*,\s*\d+\s*\)(\s+NOT\s+FOR\s+REPLICATION)?", "INTEGER" + key, Options);
                sql = Regex.Replace(sql, @"\b(NON)?CLUSTERED\b", "", Options);
                sql = Regex.Replace(sql, @"\)\s*ON\s+\[?PRIMARY\]?\s*$", ")", Options);
                sql = Regex.Replace(sql, @",\s*\)\s*$", ")");
            }
            return sql;
        }

        private static string TranslateCode(string code, string currentDatabase, List<string> otherDatabases)
        {
            // X.dbo.T names a table of database X, which SQLite knows as the attached schema X
            // (main for the current database); dbo.T is a table of the current database.
            code = Regex.Replace(code, @"\[?(\w+)\]?\.\[?dbo\]?\.", m =>
            {
                string database = m.Groups[1].Value;
                if (string.Equals(database, currentDatabase, StringComparison.OrdinalIgnoreCase))
                {
                    return "main.";
                }
                otherDatabases.Add(database);
                return "[" + database + "].";
            }, Options);
            code = Regex.Replace(code, @"\[?\bdbo\b\]?\.", "", Options);
            code = Regex.Replace(code, @"\bsysobjects\b", "(SELECT name FROM sqlite_master WHERE type IN ('table', 'view'))", Options);
            code = Regex.Replace(code, @"\bINFORMATION_SCHEMA\.TABLES\b", "(SELECT name AS TABLE_NAME FROM sqlite_master WHERE type = 'table')", Options);
            code = Regex.Replace(code, @"^\s*TRUNCATE\s+TABLE\b", "DELETE FROM", Options);
            return code;
        }
    }
}
