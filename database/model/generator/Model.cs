using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace ModelGenerator
{
    class Ent
    {
        public Type Clr;
        public string Name => Clr.Name;
        public Ent Base;
        public List<Ent> Derived = new List<Ent>();
        public Ent Root => Base == null ? this : Base.Root;
        public string SetName;
        public string Table;
        public bool StoreObjectOnly; // view or table owned by the other script: mapped, not created
        public List<Prop> Props = new List<Prop>();
        public List<Nav> Navs = new List<Nav>();
        public List<Prop> Key => Root.Props.Where(p => p.IsKey).ToList();
        public IEnumerable<Ent> Chain { get { for (Ent e = this; e != null; e = e.Base) yield return e; } }
        public Prop FindProp(string name) => Chain.SelectMany(e => e.Props).FirstOrDefault(p => p.Name == name);
        public Nav FindNav(string name) => Chain.SelectMany(e => e.Navs).FirstOrDefault(n => n.Name == name);
        public bool IsA(Ent other) => Chain.Contains(other);
    }

    class Prop
    {
        public Ent Owner;
        public string Name;
        public Type Clr;          // without Nullable<>
        public bool Nullable;
        public string Column;
        public bool IsKey;
        public bool Identity;
        public bool RowVersion;
    }

    class Nav
    {
        public Ent Owner;
        public string Name;
        public Ent Target;
        public bool IsColl;
        public string FixupMethod;
        public Assoc Assoc;
    }

    /// <summary>End 1 is the principal (or the "one" side), end 2 the dependent (or "many").</summary>
    class Assoc
    {
        public string Name;
        public Ent E1, E2;
        public Nav N1, N2;        // navigation on E1 (towards E2) and on E2 (towards E1); either may be null
        public string M1, M2;     // multiplicities
        public List<Tuple<Prop, Prop>> Fk = new List<Tuple<Prop, Prop>>(); // (principal key, dependent FK)
        public bool ManyToMany;
        public string LinkTable;
        public List<string> LinkCols1 = new List<string>(), LinkCols2 = new List<string>();
        public List<string> IndepCols = new List<string>(); // independent 1:*: columns in E2's table
        public string Role1, Role2;
    }

    static class Naming
    {
        /// <summary>
        /// CamelCase to words joined by "_": a leading ID before a capital is a word, a run of
        /// capitals is one word ending before the capital that starts a lower-case word, existing
        /// underscores stay.
        /// </summary>
        public static string Store(string name)
        {
            var parts = new List<string>();
            foreach (string piece in name.Split('_'))
            {
                if (piece.Length == 0) { parts.Add(""); continue; }
                string s = piece;
                var words = new List<string>();
                if (s.Length > 2 && s.StartsWith("ID") && char.IsUpper(s[2]))
                {
                    words.Add("ID");
                    s = s.Substring(2);
                }
                var cur = new System.Text.StringBuilder();
                for (int i = 0; i < s.Length; i++)
                {
                    char c = s[i];
                    if (i > 0 && char.IsUpper(c) && cur.Length > 0)
                    {
                        char prev = s[i - 1];
                        bool nextLower = i + 1 < s.Length && char.IsLower(s[i + 1]);
                        if (!char.IsUpper(prev) || nextLower)
                        {
                            words.Add(cur.ToString());
                            cur.Clear();
                        }
                    }
                    cur.Append(c);
                }
                if (cur.Length > 0) words.Add(cur.ToString());
                parts.Add(string.Join("_", words));
            }
            return string.Join("_", parts);
        }
    }
}
