// Stand-in for the sync service's web method that lists the special state tax codes. It reads
// SpecialTaxCodes.txt beside the running program: one code a line, seven tab-separated fields
// (code, prefix, description, tax type, subtype, employee-visible flag, jurisdiction).
using System;
using System.Collections.Generic;
using System.IO;

namespace IGOConnector.GOServiceSpace
{
    public class GOWebService : IDisposable
    {
        public string[] GetSpecialTaxCodes(string key)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SpecialTaxCodes.txt");
            List<string> fields = new List<string>();
            foreach (string line in File.ReadAllLines(path))
            {
                if (line.Trim().Length > 0)
                {
                    fields.AddRange(line.Split('\t'));
                }
            }
            return fields.ToArray();
        }

        public void Dispose()
        {
        }
    }
}
