#!/usr/bin/env python3
"""Turns the Java parser that Debian's cup generates from ParserReglas.cup into parser.cs and sym.cs.

The packed tables are kept in CUP's format. cup 0.11b numbers the declared non-terminals from 0,
the same number as $START; CS_CUP (which CUP_parser_actions.cs was written for) gives $START 0 and
the declared ones 1 on, so the left-hand sides and the goto columns are moved up by one.
Usage: python3 cup2cs.py parser.java sym.java   (writes parser.cs and sym.cs next to this file)
"""
import os, re, sys

here = os.path.dirname(os.path.abspath(__file__))
java, symjava = open(sys.argv[1]).read(), open(sys.argv[2]).read()
cup = open(os.path.join(here, "ParserReglas.cup")).read()


def table(name):
    body = re.search(name + r"[^=]*=\s*unpackFromStrings\(new String\[\] \{(.*?)\}\);", java, re.S).group(1)
    s = "".join(re.findall(r'"((?:[^"\\]|\\.)*)"', body))
    s = re.sub(r"\\([0-7]{1,3})", lambda m: chr(int(m.group(1), 8)), s)
    s = re.sub(r"\\u([0-9a-fA-F]{4})", lambda m: chr(int(m.group(1), 16)), s)
    s = re.sub(r"\\(.)", r"\1", s)
    rows, n = [], 2
    for _ in range((ord(s[0]) << 16) | ord(s[1])):
        size = (ord(s[n]) << 16) | ord(s[n + 1])
        rows.append([ord(c) - 2 for c in s[n + 2:n + 2 + size]])
        n += 2 + size
    return rows


def pack(rows):
    out = [len(rows) >> 16, len(rows) & 0xFFFF]
    for r in rows:
        out += [len(r) >> 16, len(r) & 0xFFFF] + [v + 2 for v in r]
    lits = [chr(v) if 32 <= v < 127 and chr(v) not in '"\\' else "\\u%04x" % v for v in out]
    lines = ['"' + "".join(lits[i:i + 40]) + '"' for i in range(0, len(lits), 40)]
    return "unpackFromStrings(new string[] {\n        " + ",\n        ".join(lines) + " })"


def num(method):
    return int(re.search(r"int " + method + r"\(\) \{return (\d+);\}", java).group(1))


start = num("start_production")
prods = table("_production_table")
prods = [[l if i == start else l + 1, n] for i, (l, n) in enumerate(prods)]
reduce = [[v + 1 if i % 2 == 0 and v != -1 else v for i, v in enumerate(r)] for r in table("_reduce_table")]
actions = table("_action_table")
code = re.search(r"parser code \{:(.*?):\};", cup, re.S).group(1).strip("\n")

with open(os.path.join(here, "parser.cs"), "w") as f:
    f.write(f"""// Generated from ParserReglas.cup by Debian's cup 0.11b and cup2cs.py: tables of the rules grammar.
using System.Collections;

public class parser : TUVienna.CS_CUP.Runtime.lr_parser
{{
    public parser(TUVienna.CS_CUP.Runtime.Scanner s) : base(s) {{ }}

    protected static readonly short[][] _production_table = {pack(prods)};
    public override short[][] production_table() {{ return _production_table; }}

    protected static readonly short[][] _action_table = {pack(actions)};
    public override short[][] action_table() {{ return _action_table; }}

    protected static readonly short[][] _reduce_table = {pack(reduce)};
    public override short[][] reduce_table() {{ return _reduce_table; }}

    protected CUP_parser_actions action_obj;
    protected override void init_actions() {{ action_obj = new CUP_parser_actions(this); }}

    public override TUVienna.CS_CUP.Runtime.Symbol do_action(int act_num, TUVienna.CS_CUP.Runtime.lr_parser parser, Stack stack, int top)
    {{
        return action_obj.CUP_parser_do_action(act_num, parser, stack, top);
    }}

    public override int start_state() {{ return {num("start_state")}; }}
    public override int EOF_sym() {{ return {num("EOF_sym")}; }}
    public override int error_sym() {{ return {num("error_sym")}; }}

{code}
}}
""")

consts = sorted((int(v), k) for k, v in re.findall(r"public static final int (\w+) = (\d+);", symjava))
with open(os.path.join(here, "sym.cs"), "w") as f:
    f.write("// Generated from ParserReglas.cup by Debian's cup 0.11b and cup2cs.py: the token numbers.\n"
            "public class sym\n{\n" + "".join(f"    public const int {k} = {v};\n" for v, k in consts) + "}\n")
