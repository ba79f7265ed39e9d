// admpwd-ps: stands in for a PowerShell host (none runs on Mono). It runs one cmdlet of AdmPwd.dll:
// finds the class by its Cmdlet verb and noun, binds "-Name value" and positional arguments to its
// [Parameter] fields and properties, picks the parameter set, runs Begin/Process/EndProcessing and
// prints each written object's public fields and properties. Binding errors and errors the cmdlet
// throws go to stderr in PowerShell's wording, with exit code 1.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management.Automation;
using System.Reflection;
using System.Security;

namespace AdmPwd.Stubs.PowerShell
{
    static class Program
    {
        const string AllSets = "__AllParameterSets";

        const string Usage = @"usage: admpwd-ps <Verb-Noun> [-Name value | -Name:value | -Switch | value] ...
Runs one cmdlet of AdmPwd.dll (beside this program, or the file named by ADMPWD_PS_MODULE) and
prints each object it writes. Argument text: bool true/false/1/0/$true/$false; -Switch or
-Switch:false; DateTime and numbers in invariant form; an array comma-separated (S-1-5-..,S-1-5-..);
other types through a constructor taking the colon-separated parts (PSCredential user:password,
PdsEndpoint host:port).";

        class Param
        {
            public MemberInfo Member;
            public Type Type;
            public ParameterAttribute[] Attrs;
            public string Name => Member.Name;
            public bool In(string set) => Attrs.Any(a => a.ParameterSetName == AllSets || a.ParameterSetName == set);
            public bool MandatoryIn(string set) => Attrs.Any(a => a.Mandatory && (a.ParameterSetName == AllSets || a.ParameterSetName == set));
            /// <summary>
            /// A member with several [Parameter] attributes takes the highest Position of any of
            /// them for every set, so positional binding is the same whichever set is chosen.
            /// </summary>
            public int Position => Attrs.Select(a => a.Position).Max();
        }

        class BindingError : Exception
        {
            public readonly string Id;
            public BindingError(string id, string message) : base(message) { Id = id; }
        }

        static int Main(string[] args)
        {
            string module = Environment.GetEnvironmentVariable("ADMPWD_PS_MODULE");
            if (string.IsNullOrEmpty(module))
                module = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AdmPwd.dll");
            var cmdlets = Cmdlets(Assembly.LoadFrom(module));
            if (args.Length == 0)
            {
                Console.Error.WriteLine(Usage + "\nCmdlets: " + string.Join(" ", cmdlets.Keys.OrderBy(k => k)));
                return 2;
            }
            var key = cmdlets.Keys.FirstOrDefault(k => k.Equals(args[0], StringComparison.OrdinalIgnoreCase));
            if (key == null)
            {
                Console.Error.WriteLine("{0} : The term '{0}' is not recognized as the name of a cmdlet in {1}.", args[0], module);
                return 1;
            }
            Type type = cmdlets[key];
            try
            {
                var cmdlet = (Cmdlet)Activator.CreateInstance(type);
                string set = Bind(cmdlet, args.Skip(1).ToArray());
                if (cmdlet is PSCmdlet ps)
                    ps.ParameterSetName = set;
                cmdlet.Output = Print;
                cmdlet.Invoke();
                return 0;
            }
            catch (BindingError e)
            {
                Report(key, type, e.Message, "InvalidArgument", "ParameterBindingException", e.Id);
            }
            catch (Exception e)
            {
                Report(key, type, e.Message, "NotSpecified", e.GetType().Name, e.GetType().FullName);
            }
            return 1;
        }

        static Dictionary<string, Type> Cmdlets(Assembly module)
        {
            Type[] types;
            try { types = module.GetTypes(); }
            catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
            var result = new Dictionary<string, Type>();
            foreach (var t in types.Where(t => typeof(Cmdlet).IsAssignableFrom(t) && !t.IsAbstract))
                if (t.GetCustomAttribute<CmdletAttribute>() is CmdletAttribute a)
                    result[a.VerbName + "-" + a.NounName] = t;
            return result;
        }

        static void Report(string name, Type type, string message, string category, string exception, string id)
        {
            Console.Error.WriteLine("{0} : {1}", name, message);
            Console.Error.WriteLine("    + CategoryInfo          : {0}: (:) [{1}], {2}", category, name, exception);
            Console.Error.WriteLine("    + FullyQualifiedErrorId : {0},{1}", id, type.FullName);
        }

        /// <summary>Binds the arguments as PowerShell does and returns the chosen parameter set.</summary>
        static string Bind(Cmdlet cmdlet, string[] args)
        {
            var all = cmdlet.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance)
                .Where(m => m is FieldInfo || m is PropertyInfo)
                .Select(m => new Param { Member = m, Type = (m as FieldInfo)?.FieldType ?? ((PropertyInfo)m).PropertyType, Attrs = m.GetCustomAttributes<ParameterAttribute>().ToArray() })
                .Where(p => p.Attrs.Length > 0).ToList();
            var bound = new Dictionary<Param, object>();
            var positional = new List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                string a = args[i];
                if (a.Length < 2 || a[0] != '-' || !char.IsLetter(a[1]))
                {
                    positional.Add(a);
                    continue;
                }
                int colon = a.IndexOf(':');
                var p = Find(all, colon < 0 ? a.Substring(1) : a.Substring(1, colon - 1));
                string text;
                if (colon >= 0)
                    text = a.Substring(colon + 1);
                else if (p.Type == typeof(SwitchParameter))
                    text = "true";
                else if (i + 1 < args.Length)
                    text = args[++i];
                else
                    throw new BindingError("MissingArgument", $"Missing an argument for parameter '{p.Name}'. Specify a parameter of type '{p.Type}' and try again.");
                bound[p] = Convert(p, text);
            }
            // Members left at the default Position of int.MinValue are never filled by position.
            // The rest take the positional arguments in ascending Position order, across all sets
            // at once.
            var free = all.Where(p => !bound.ContainsKey(p) && p.Position != int.MinValue).OrderBy(p => p.Position).ToList();
            foreach (string a in positional)
            {
                if (free.Count == 0)
                    throw new BindingError("PositionalParameterNotFound", $"A positional parameter cannot be found that accepts argument '{a}'.");
                bound[free[0]] = Convert(free[0], a);
                free.RemoveAt(0);
            }

            var sets = all.SelectMany(p => p.Attrs).Select(a => a.ParameterSetName).Where(s => s != AllSets).Distinct().ToList();
            if (sets.Count == 0)
                sets.Add(AllSets);
            var fit = sets.Where(s => bound.Keys.All(p => p.In(s))).ToList();
            // No default parameter set is consulted, since CmdletAttribute here carries none. A
            // tie is broken only when exactly one fitting set has all its mandatory parameters
            // bound, otherwise the call fails as ambiguous.
            if (fit.Count > 1)
            {
                var complete = fit.Where(s => all.All(p => bound.ContainsKey(p) || !p.MandatoryIn(s))).ToList();
                if (complete.Count == 1)
                    fit = complete;
            }
            if (fit.Count != 1)
                throw new BindingError("AmbiguousParameterSet", "Parameter set cannot be resolved using the specified named parameters.");
            // Missing mandatory parameters fail at once; nothing prompts for them as an
            // interactive PowerShell host would.
            var missing = all.Where(p => !bound.ContainsKey(p) && p.MandatoryIn(fit[0])).Select(p => p.Name).ToArray();
            if (missing.Length > 0)
                throw new BindingError("MissingMandatoryParameter", "Cannot process command because of one or more missing mandatory parameters: " + string.Join(" ", missing) + ".");

            foreach (var b in bound)
            {
                if (b.Key.Member is FieldInfo f)
                    f.SetValue(cmdlet, b.Value);
                else
                    ((PropertyInfo)b.Key.Member).SetValue(cmdlet, b.Value);
            }
            return fit[0];
        }

        /// <summary>A parameter by its full name or an unambiguous start of it, ignoring case.</summary>
        static Param Find(List<Param> all, string name)
        {
            var match = all.Where(p => p.Name.Equals(name, StringComparison.OrdinalIgnoreCase)).ToList();
            if (match.Count == 0)
                match = all.Where(p => p.Name.StartsWith(name, StringComparison.OrdinalIgnoreCase)).ToList();
            if (match.Count == 0)
                throw new BindingError("NamedParameterNotFound", $"A parameter cannot be found that matches parameter name '{name}'.");
            if (match.Count > 1)
                throw new BindingError("AmbiguousParameter", $"Parameter cannot be processed because the parameter name '{name}' is ambiguous. Possible matches include: {string.Join(" ", match.Select(p => "-" + p.Name))}.");
            return match[0];
        }

        static object Convert(Param p, string text)
        {
            try
            {
                return p.Type == typeof(SwitchParameter) ? new SwitchParameter(ToBool(text)) : ConvertTo(p.Type, text);
            }
            catch (Exception e)
            {
                throw new BindingError("CannotConvertArgumentNoMessage", $"Cannot bind parameter '{p.Name}'. Cannot convert value \"{text}\" to type \"{Nullable.GetUnderlyingType(p.Type) ?? p.Type}\". Error: \"{e.Message}\"");
            }
        }

        static object ConvertTo(Type t, string s)
        {
            t = Nullable.GetUnderlyingType(t) ?? t;
            if (t == typeof(string))
                return s;
            if (t.IsArray)
            {
                var parts = s.Split(',');
                var array = Array.CreateInstance(t.GetElementType(), parts.Length);
                for (int i = 0; i < parts.Length; i++)
                    array.SetValue(ConvertTo(t.GetElementType(), parts[i].Trim()), i);
                return array;
            }
            if (t == typeof(bool))
                return ToBool(s);
            if (t.IsEnum)
                return Enum.Parse(t, s, true);
            if (t == typeof(SecureString))
            {
                var secure = new SecureString();
                foreach (char c in s)
                    secure.AppendChar(c);
                secure.MakeReadOnly();
                return secure;
            }
            if (typeof(IConvertible).IsAssignableFrom(t))
                return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
            Exception last = null;
            foreach (var ctor in t.GetConstructors().OrderBy(c => c.GetParameters().Length))
            {
                var ps = ctor.GetParameters();
                // The split is limited, so the last part keeps any further colons: "user:pa:ss"
                // for a two-parameter constructor gives "user" and "pa:ss".
                var parts = ps.Length == 0 ? null : s.Split(new[] { ':' }, ps.Length);
                if (parts == null || parts.Length != ps.Length)
                    continue;
                try { return ctor.Invoke(ps.Select((x, i) => ConvertTo(x.ParameterType, parts[i])).ToArray()); }
                catch (Exception e) { last = last ?? (e is TargetInvocationException ? e.InnerException : e); }
            }
            throw last ?? new InvalidCastException("No constructor of " + t + " takes this text.");
        }

        static bool ToBool(string s)
        {
            s = s.TrimStart('$');
            // "$false" becomes "false". Any text other than 1, 0, true or false (in any case)
            // throws, and Convert turns that into a binding error.
            return s == "1" || (s != "0" && bool.Parse(s));
        }

        /// <summary>Prints a written object as PowerShell's list format does: one "Name : value" line a member.</summary>
        static void Print(object o)
        {
            if (o == null)
                return;
            var members = o.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance)
                .Where(m => m is FieldInfo || m is PropertyInfo p && p.CanRead && p.GetIndexParameters().Length == 0)
                .OrderBy(m => Depth(m.DeclaringType)).ThenBy(m => m.MetadataToken).ToList();
            if (o is IConvertible || members.Count == 0)
            {
                Console.WriteLine(o);
                return;
            }
            int width = members.Max(m => m.Name.Length);
            foreach (var m in members)
            {
                object v = m is FieldInfo f ? f.GetValue(o) : ((PropertyInfo)m).GetValue(o);
                Console.WriteLine("{0} : {1}", m.Name.PadRight(width), v is IEnumerable e && !(v is string) ? "{" + string.Join(", ", e.Cast<object>()) + "}" : v);
            }
            Console.WriteLine();
        }

        static int Depth(Type t) => t == null ? 0 : 1 + Depth(t.BaseType);
    }
}
