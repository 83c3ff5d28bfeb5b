/*
 * Reads every .cs file under each given directory in path order, skips relative paths listed in
 * removed, and keeps each file's full text. Files under the entities folder are also cut at each
 * class declaration and then at each member start. The member chunks are collected per class name,
 * so all partial parts of a class share one list. Property and Method search those chunks by
 * matching a declaration pattern against each chunk's collapsed header.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace ModelGenerator
{
    /// <summary>
    /// The entity sources of 005, split per class and per member, for what reflection can't tell:
    /// foreign-key pairing, inverse navigations, composite keys.
    /// </summary>
    class Sources
    {
        // Class name -> members (declaration line onwards) of every partial part of the class.
        public readonly Dictionary<string, List<string>> Members = new Dictionary<string, List<string>>();
        /// <summary>
        /// Full text of every file read, including files outside the entities folder.
        /// </summary>
        public readonly List<string> AllText = new List<string>();

        static readonly Regex ClassDecl = new Regex(@"^\s*(?:\[[^\]]*\]\s*)*(?:(?:public|internal|partial|sealed|abstract)\s+)*class\s+(\w+)", RegexOptions.Multiline);
        /// <summary>
        /// A chunk starts at an access modifier or #region line, with any attribute lines in front
        /// of it; a member without a modifier joins the chunk before it.
        /// </summary>
        static readonly Regex MemberStart = new Regex(@"^[ \t]*(?:\[[^\]\n]*\][ \t]*\r?\n?[ \t]*)*(?:public\s|private\s|protected\s|internal\s|#region|#endregion)", RegexOptions.Multiline);

        public Sources(string root, IEnumerable<string> dirs, ISet<string> removed)
        {
            foreach (string dir in dirs)
            {
                foreach (string file in Directory.GetFiles(Path.Combine(root, dir), "*.cs", SearchOption.AllDirectories).OrderBy(f => f))
                {
                    // Drops root and its separator and turns backslashes into slashes, so removed
                    // and the folder test compare forward-slash relative paths.
                    string rel = file.Substring(root.Length + 1).Replace('\\', '/');
                    if (removed.Contains(rel))
                        continue;
                    string text = File.ReadAllText(file);
                    AllText.Add(text);
                    if (!rel.StartsWith("src/MileLio/Entities/"))
                        continue;
                    var classes = ClassDecl.Matches(text).Cast<Match>().ToList();
                    for (int i = 0; i < classes.Count; i++)
                    {
                        // A class chunk runs to the next class declaration in the file, so text
                        // after a nested class is filed under the nested class.
                        int end = i + 1 < classes.Count ? classes[i + 1].Index : text.Length;
                        string body = text.Substring(classes[i].Index, end - classes[i].Index);
                        string name = classes[i].Groups[1].Value;
                        if (!Members.TryGetValue(name, out var list))
                            Members[name] = list = new List<string>();
                        var starts = MemberStart.Matches(body).Cast<Match>().Select(m => m.Index).ToList();
                        for (int j = 0; j < starts.Count; j++)
                        {
                            // Text before the first member start, such as the class header, is not
                            // kept.
                            int e = j + 1 < starts.Count ? starts[j + 1] : body.Length;
                            string member = body.Substring(starts[j], e - starts[j]);
                            list.Add(member);
                        }
                    }
                }
            }
        }

        public IEnumerable<string> Of(string cls)
        {
            // An unknown class yields nothing, so Property and Method return null.
            return Members.TryGetValue(cls, out var l) ? l : Enumerable.Empty<string>();
        }

        /// <summary>The member that declares property name (the text of its get/set).</summary>
        public string Property(string cls, string name)
        {
            // The name goes in unescaped and must be a plain identifier; a method header fails
            // because "(" follows its name, e.g. "public virtual ICollection<Linea> Lineas"
            // matches Lineas.
            var decl = new Regex(@"^(?:\[[^\]]*\]\s*)*public\s+(?:virtual\s+|override\s+|new\s+)*[\w<>\[\]?.,:]+(?:\s*<[^>]*>)?\s+" + name + @"\s*(\{|$)");
            return Of(cls).FirstOrDefault(m => decl.IsMatch(Header(m)));
        }

        static string Header(string member)
        {
            string h = member.TrimStart();
            int i = h.IndexOf('{');
            if (i >= 0) h = h.Substring(0, i);
            // "[Key]\n public int ID {" becomes "[Key] public int ID".
            return Regex.Replace(h, @"\s+", " ").Trim();
        }

        /// <summary>The member that declares method name.</summary>
        public string Method(string cls, string name)
        {
            // Finds only void methods.
            var decl = new Regex(@"\bvoid\s+" + name + @"\s*\(");
            return Of(cls).FirstOrDefault(m => decl.IsMatch(Header(m)));
        }
    }
}
