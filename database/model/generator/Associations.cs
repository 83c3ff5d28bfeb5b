using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace ModelGenerator
{
    static partial class Program
    {
        /// <summary>
        /// Pairs navigations and foreign keys as the entity classes do: a reference N with FK F
        /// where F's setter checks N.key != value or N's fix-up sets F = N.key; its inverse
        /// collection where the collection's fix-up sets item.N = this (or N's fix-up adds this
        /// to it); collections on both sides that add each other are many-to-many.
        /// </summary>
        /// <summary>The FK scalars of reference n of e: setter checks, then fix-up assignments.</summary>
        static List<Tuple<Prop, Prop>> FindFk(Ent e, Nav n, string fix)
        {
            var result = new List<Tuple<Prop, Prop>>();
            var pairs = new Dictionary<string, string>(); // principal key -> FK property
            foreach (Ent c in e.Chain)
                foreach (Prop p in c.Props)
                {
                    string ptext = Src.Property(c.Name, p.Name) ?? "";
                    foreach (Match m in Regex.Matches(ptext, @"(?:this\.)?(\w+)\s*!=\s*null\s*&&\s*(?:this\.)?(\w+)\.(\w+)\s*!=\s*value"))
                        if (m.Groups[1].Value == n.Name && m.Groups[2].Value == n.Name && !pairs.ContainsKey(m.Groups[3].Value))
                            pairs[m.Groups[3].Value] = p.Name;
                }
            foreach (Match m in Regex.Matches(fix, @"(?<![\w.])(?:this\.)?(\w+)\s*=\s*(?:this\.)?" + n.Name + @"\.(\w+)\s*;"))
                if (e.FindProp(m.Groups[1].Value) != null && !pairs.ContainsKey(m.Groups[2].Value))
                    pairs[m.Groups[2].Value] = m.Groups[1].Value;
            var key = n.Target.Key;
            if (pairs.Count > 0)
            {
                if (key.All(k => pairs.ContainsKey(k.Name)))
                    foreach (Prop k in key)
                        result.Add(Tuple.Create(k, e.FindProp(pairs[k.Name])));
                else
                    Notes.Add($"FK of {e.Name}.{n.Name} pairs {string.Join(",", pairs.Select(p => p.Value + "=" + p.Key))}, not the key of {n.Target.Name}: independent association");
            }
            return result;
        }

        // One-sided collections that are many-to-many: ServerFacade.SaveSucursalTiposMedioPago enables one payment
        // type at every branch of a group; a rule excludes others of its group as its siblings PlanesPagosDeshabilita
        // and PromocionesFinancieraDeshabilita do, and a rule may be excluded by several.
        static readonly HashSet<string> OneSidedManyToMany = new HashSet<string> { "Sucursal.TiposMediosPagoHabilitados", "PromocionEnGrupo.PromocionesDeshabilita" };

        static void BuildAssociations()
        {
            foreach (Ent e in Ents.Values)
                foreach (Nav n in e.Navs)
                {
                    string text = Src.Property(e.Name, n.Name) ?? "";
                    Match m = n.IsColl ? Regex.Match(text, @"CollectionChanged\s*\+=\s*(\w+)") : Regex.Match(text, @"\b(Fixup\w+)\s*\(\s*previousValue");
                    n.FixupMethod = m.Success ? m.Groups[1].Value : "Fixup" + n.Name;
                }

            // References first: each gets its FK and the inverse its fix-up names.
            foreach (Ent e in Ents.Values.OrderBy(x => x.Name))
                foreach (Nav n in e.Navs.Where(x => !x.IsColl))
                {
                    if (n.Assoc != null) continue;
                    var a = new Assoc { E1 = n.Target, E2 = e, N2 = n };
                    n.Assoc = a;
                    string fix = Src.Method(e.Name, n.FixupMethod) ?? "";

                    a.Fk.AddRange(FindFk(e, n, fix));

                    // The inverse as N's fix-up names it.
                    string inv = null;
                    Match add = Regex.Match(fix, @"\b" + n.Name + @"\.(\w+)\.Add\(\s*this\s*\)");
                    Match set = Regex.Match(fix, @"\b" + n.Name + @"\.(\w+)\s*=\s*this\s*;");
                    if (add.Success) inv = add.Groups[1].Value;
                    else if (set.Success) inv = set.Groups[1].Value;

                    // The inverse as the other side's collection fix-ups name it.
                    foreach (Ent t in n.Target.Chain.Concat(n.Target.Derived))
                        foreach (Nav c in t.Navs.Where(x => x.Assoc == null))
                        {
                            if (!e.IsA(c.Target) && !c.Target.IsA(e)) continue;
                            string cfix = Src.Method(t.Name, c.FixupMethod) ?? "";
                            if (Regex.IsMatch(cfix, @"\bitem\." + n.Name + @"\s*=\s*this\s*;") || (!c.IsColl && Regex.IsMatch(Src.Method(t.Name, c.FixupMethod) ?? "", @"\b" + c.Name + @"\." + n.Name + @"\s*=\s*this")))
                            {
                                if (inv != null && inv != c.Name)
                                    Notes.Add($"inverse of {e.Name}.{n.Name}: its fix-up says {inv}, {t.Name}.{c.Name} fix-up says {n.Name}; took {inv}");
                                else
                                    inv = c.Name;
                            }
                        }
                    if (inv != null)
                    {
                        Nav c = n.Target.FindNav(inv) ?? n.Target.Derived.Select(d => d.FindNav(inv)).FirstOrDefault(x => x != null);
                        if (c == null)
                            Notes.Add($"inverse {inv} of {e.Name}.{n.Name} is not a navigation of {n.Target.Name}");
                        else if (c.Assoc != null)
                            Notes.Add($"inverse {c.Owner.Name}.{inv} of {e.Name}.{n.Name} is already paired with {(c.Assoc.N2 ?? c.Assoc.N1).Owner.Name}.{(c.Assoc.N2 ?? c.Assoc.N1).Name}");
                        else
                        {
                            a.N1 = c;
                            c.Assoc = a;
                            a.E1 = c.Owner;
                            // One to one whose FK is on the other side: that side is the dependent.
                            if (!c.IsColl && a.Fk.Count == 0)
                            {
                                var other = FindFk(c.Owner, c, Src.Method(c.Owner.Name, c.FixupMethod) ?? "");
                                if (other.Count > 0 && !other.All(f => f.Item2.IsKey))
                                {
                                    // EF pairs one to one over FK scalars only when they are the dependent's key: one
                                    // independent association over the FK's column; the entities' fix-up keeps the scalar.
                                    Notes.Add($"one-to-one {e.Name}.{n.Name} / {c.Owner.Name}.{c.Name}: FK {string.Join(",", other.Select(f => f.Item2.Name))} is not the key of {c.Owner.Name}, so the association is independent over its column and the scalar is not mapped");
                                    a.E1 = e; a.N1 = n; a.E2 = c.Owner; a.N2 = c;
                                    foreach (var f in other) c.Owner.Props.Remove(f.Item2);
                                }
                                else if (other.Count > 0)
                                {
                                    a.E1 = e; a.N1 = n; a.E2 = c.Owner; a.N2 = c;
                                    a.Fk.AddRange(other);
                                    Notes.Add($"one-to-one {e.Name}.{n.Name} / {c.Owner.Name}.{c.Name}: FK {string.Join(",", other.Select(f => f.Item2.Name))} of {c.Owner.Name}");
                                }
                            }
                        }
                    }

                    bool fkNullable = a.Fk.Count == 0 || a.Fk.Any(f => f.Item2.Nullable);
                    if (a.N1 != null && !a.N1.IsColl)
                    {
                        // One to one: the dependent's FK must be its key for EF.
                        a.M1 = fkNullable ? "0..1" : "1";
                        a.M2 = "0..1";
                        if (a.Fk.Count > 0 && !a.Fk.All(f => f.Item2.IsKey))
                        {
                            Notes.Add($"one-to-one {a.N2.Owner.Name}.{a.N2.Name} / {a.N1.Owner.Name}.{a.N1.Name}: FK is not the key, so each reference gets its own association");
                            a.N1.Assoc = null; a.N1 = null; a.E1 = n.Target; a.M2 = "*";
                        }
                    }
                    else
                    {
                        a.M1 = fkNullable ? "0..1" : "1";
                        a.M2 = "*";
                    }
                    if (a.Fk.Count == 0)
                        a.M1 = "0..1";
                    Assocs.Add(a);
                }

            // Collections not yet paired: many-to-many, or one-sided.
            foreach (Ent e in Ents.Values.OrderBy(x => x.Name))
                foreach (Nav n in e.Navs.Where(x => x.IsColl && x.Assoc == null))
                {
                    if (OneSidedManyToMany.Contains(e.Name + "." + n.Name))
                    {
                        Assocs.Add(n.Assoc = new Assoc { E1 = e, N1 = n, E2 = n.Target, M1 = "*", M2 = "*", ManyToMany = true });
                        continue;
                    }
                    string fix = Src.Method(e.Name, n.FixupMethod) ?? "";
                    Match add = Regex.Match(fix, @"\bitem\.(\w+)\.Add\(\s*this\s*\)");
                    Match set = Regex.Match(fix, @"\bitem\.(\w+)\s*=\s*this\s*;");
                    if (add.Success)
                    {
                        Nav other = n.Target.FindNav(add.Groups[1].Value);
                        if (other != null && other.IsColl && other.Assoc == null)
                        {
                            var mm = new Assoc { E1 = e, N1 = n, E2 = other.Owner, N2 = other, M1 = "*", M2 = "*", ManyToMany = true };
                            n.Assoc = other.Assoc = mm;
                            Assocs.Add(mm);
                            continue;
                        }
                        Notes.Add($"many-to-many {e.Name}.{n.Name}: {add.Groups[1].Value} is not a free collection of {n.Target.Name}");
                    }
                    if (set.Success)
                        Notes.Add($"collection {e.Name}.{n.Name} sets item.{set.Groups[1].Value}, which no reference of {n.Target.Name} pairs");
                    // No fix-up on either side: the one reference of the element type back to this
                    // type that is itself one-sided is the other end.
                    var back = n.Target.Navs.Where(r => !r.IsColl && r.Target == e && r.Assoc != null && r.Assoc.N1 == null && !r.Assoc.ManyToMany).ToList();
                    if (back.Count > 1 && back.Count(r => r.Name == e.Name) == 1)
                        back = back.Where(r => r.Name == e.Name).ToList();
                    if (back.Count == 1)
                    {
                        Assoc b = back[0].Assoc;
                        b.N1 = n; b.E1 = e; n.Assoc = b;
                        if (b.M2 != "*") b.M2 = "*";
                        Notes.Add($"paired without fix-up: {e.Name}.{n.Name} / {n.Target.Name}.{back[0].Name}");
                        continue;
                    }
                    if (back.Count > 1)
                        Notes.Add($"collection {e.Name}.{n.Name}: several references back ({string.Join(", ", back.Select(r => r.Name))}), left one-sided");
                    // Two collections of each other's type with no fix-up on either side: many-to-many.
                    var coll = n.Target.Navs.Where(r => r.IsColl && r.Target == e && r.Assoc == null && r != n).ToList();
                    if (!add.Success && !set.Success && coll.Count == 1 && e.Navs.Count(r => r.IsColl && r.Target == n.Target && r.Assoc == null) == 1
                        && !Regex.IsMatch(Src.Method(n.Target.Name, coll[0].FixupMethod) ?? "", @"\bitem\.\w+(\s*=\s*this|\.Add\(\s*this)"))
                    {
                        var mm = new Assoc { E1 = e, N1 = n, E2 = n.Target, N2 = coll[0], M1 = "*", M2 = "*", ManyToMany = true };
                        n.Assoc = coll[0].Assoc = mm;
                        Assocs.Add(mm);
                        Notes.Add($"many-to-many without fix-up: {e.Name}.{n.Name} / {n.Target.Name}.{coll[0].Name}");
                        continue;
                    }
                    var a = new Assoc { E1 = e, N1 = n, E2 = n.Target, M1 = "0..1", M2 = "*" };
                    n.Assoc = a;
                    // An FK scalar of the element named as the key, or that the fix-up sets.
                    foreach (Prop k in e.Key)
                    {
                        Match fk = Regex.Match(fix, @"\bitem\.(\w+)\s*=\s*(?:this\.)?" + k.Name + @"\s*;");
                        Prop f = fk.Success ? n.Target.FindProp(fk.Groups[1].Value) : null;
                        if (f != null) a.Fk.Add(Tuple.Create(k, f));
                    }
                    if (a.Fk.Count != e.Key.Count) a.Fk.Clear();
                    // Or the scalar of the element named as the key, or "ID" + this type, if no
                    // other association uses it.
                    if (a.Fk.Count == 0 && e.Key.Count == 1)
                    {
                        Prop f = n.Target.FindProp(e.Key[0].Name) ?? n.Target.FindProp("ID" + e.Name);
                        // Or the one scalar "ID" + a tail of this type's name (IDEntregaParcial for OrdenEntregaParcial).
                        var tails = n.Target.Chain.SelectMany(x => x.Props).Where(x => x.Name.StartsWith("ID") && x.Name.Length > 4 && e.Name.EndsWith(x.Name.Substring(2)) && !x.IsKey).ToList();
                        if (f == null && tails.Count == 1) f = tails[0];
                        if (f != null && f.Clr == e.Key[0].Clr && !f.IsKey && !Assocs.Any(x => x.Fk.Any(y => y.Item2 == f)))
                            a.Fk.Add(Tuple.Create(e.Key[0], f));
                    }
                    if (a.Fk.Count > 0 && a.Fk.All(f => !f.Item2.Nullable)) a.M1 = "1";
                    Notes.Add($"one-sided collection {e.Name}.{n.Name} ({(a.Fk.Count > 0 ? "FK " + string.Join(",", a.Fk.Select(f => f.Item2.Name)) : "independent")})");
                    Assocs.Add(a);
                }

            // An FK that is the whole key of the dependent makes at most one dependent.
            foreach (Assoc a in Assocs.Where(x => x.Fk.Count > 0 && x.M2 == "*" && (x.N1 == null || !x.N1.IsColl)))
                if (a.Fk.All(f => f.Item2.IsKey) && a.E2.Key.Count == a.Fk.Count)
                    a.M2 = "0..1";

            // Names and roles.
            var used = new HashSet<string>();
            foreach (Assoc a in Assocs)
            {
                string name = a.ManyToMany ? a.E1.Name + "_" + a.N1.Name
                    : a.N2 != null ? a.E2.Name + "_" + a.N2.Name
                    : a.E1.Name + "_" + a.N1.Name;
                string n0 = name;
                for (int i = 1; !used.Add(name); i++) name = n0 + i;
                a.Name = name;
                a.Role1 = a.E1.Name;
                a.Role2 = a.E2.Name == a.E1.Name ? a.E2.Name + "1" : a.E2.Name;
            }
        }
    }
}
