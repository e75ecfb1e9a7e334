/*
 * Names an employee field that excludes employees and keeps the excluded values of each company.
 * Equality and hash go by ColumnName alone, so two factors with different names or values but the
 * same column count as one in lists and dictionaries.
 */
using System;
using System.Collections.Generic;
using IGOConnector;

namespace GP_GOConnector
{
    /// <summary>
    /// An employee field that excludes employees, with the excluded values of each company.
    /// </summary>
    [Serializable]
    public class LimitingFactor
    {
        public string Name;
        public string ColumnName;
        public Dictionary<TheirCompany, List<string>> LimitingValues;

        public LimitingFactor()
        {
            LimitingValues = new Dictionary<TheirCompany, List<string>>();
        }

        /// <summary>
        /// Keeps the given dictionary itself, null included, unlike the parameterless constructor,
        /// which makes an empty one.
        /// </summary>
        public LimitingFactor(string name, string columnName, Dictionary<TheirCompany, List<string>> limitingValues)
        {
            Name = name;
            ColumnName = columnName;
            LimitingValues = limitingValues;
        }

        public override bool Equals(object obj)
        {
            LimitingFactor other = obj as LimitingFactor;
            return other != null && string.Equals(ColumnName, other.ColumnName);
        }

        public override int GetHashCode()
        {
            return ColumnName == null ? 0 : ColumnName.GetHashCode();
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
