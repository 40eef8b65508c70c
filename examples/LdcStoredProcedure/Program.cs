using System;
using Nordalix.Database.Ldc;

namespace LdcStoredProcedure
{
    /// <summary>
    /// Logs in, runs a stored procedure with an input and an output parameter and logs out.
    /// Usage: LdcStoredProcedure.exe database user password procedure number
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Any count but five prints the usage line to standard error and exits with 2.
            if (args.Length != 5)
            {
                Console.Error.WriteLine("usage: LdcStoredProcedure.exe database user password procedure number");
                return 2;
            }

            using (var session = new LdcSession(args[0]))
            {
                session.Login(args[1], args[2]);
                Console.WriteLine("Logged in as {0}, session {1}", session.UserName, session.Identifier);
                Console.WriteLine("Administrator: {0}", session.IsAdministrator());

                var procedure = new StoredProcedure(session.Server, session.Database, args[3]);
                // int.Parse throws on a non-numeric number, and the using block still disposes the
                // session.
                procedure.Parameters.Add("@Number", int.Parse(args[4]));
                // Passed as InOut, with 0 as its input, so that its value can be read back from
                // OutputParameters.
                procedure.Parameters.Add("@Total", 0, ParameterDirection.InOut);
                ProcedureResult result = procedure.Execute();

                Console.WriteLine("Result: {0}", result.Data);
                Console.WriteLine("Output @Total: {0}", result.OutputParameters["@Total"]);
                Console.WriteLine("Return value: {0}", result.ReturnValue);

                session.Logout();
                Console.WriteLine("Logged out; session valid: {0}", session.IsValid());
            }
            return 0;
        }
    }
}
