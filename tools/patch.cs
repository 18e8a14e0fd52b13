// Build step: System.Data.SQLite.EF6 1.0.115.5 calls SQLiteConnection.ParseConnectionString(string,bool,bool),
// which System.Data.SQLite 2.0.4 has only as (string,bool,bool,bool); rewrite that call to pass false as the fourth.
using Mono.Cecil;
using Mono.Cecil.Cil;
using System.Linq;

class patch
{
    static void Main(string[] args)
    {
        // ReadWrite lets Write() at the end save the changes back into the file named by the first
        // argument.
        var m = ModuleDefinition.ReadModule(args[0], new ReaderParameters { ReadWrite = true });
        // Instructions are copied to a list first because InsertBefore below adds to the
        // collection being walked.
        foreach (var md in m.Types.SelectMany(t => t.Methods).Where(x => x.HasBody))
            foreach (var i in md.Body.Instructions.ToList())
            {
                var r = i.Operand as MethodReference;
                if (r == null || r.Name != "ParseConnectionString" || r.Parameters.Count != 3) continue;
                var n = new MethodReference(r.Name, r.ReturnType, r.DeclaringType);
                foreach (var p in r.Parameters) n.Parameters.Add(new ParameterDefinition(p.ParameterType));
                // The added fourth parameter takes the third's type, matching the bool overload.
                n.Parameters.Add(new ParameterDefinition(r.Parameters[2].ParameterType));
                // Pushing 0 just before the call puts it last on the stack, so the call receives
                // false as its fourth argument.
                md.Body.GetILProcessor().InsertBefore(i, Instruction.Create(OpCodes.Ldc_I4_0));
                i.Operand = n;
            }
        m.Write();
    }
}
