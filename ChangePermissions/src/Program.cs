/*
 * Grants the Everyone group full control of the single file named on the command line by adding an
 * allow rule to its current ACL, exiting with -1 on bad arguments and -2 on any exception.
 */
using System;
using System.IO;
using System.Security.Principal;
using System.Security.AccessControl;

namespace ChangePermissions
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                // File.Exists is false for directories, so a folder path is rejected here.
                if (args.Length != 1 || !File.Exists(args[0]))
                {
                    Console.Out.WriteLine("No file to change permissions");
                    Environment.Exit(-1);
                }

                FileInfo fileInfo = new FileInfo(args[0]);

                FileSecurity fileSecurity = fileInfo.GetAccessControl();

                var allUsersSid = new SecurityIdentifier(WellKnownSidType.WorldSid, null);

                // The rule is added to the ACL read from the file, so existing entries are kept.
                fileSecurity.AddAccessRule(new FileSystemAccessRule(allUsersSid,
                                           FileSystemRights.FullControl,
                                           AccessControlType.Allow));

                // Nothing changes on disk until this writes the modified security back.
                fileInfo.SetAccessControl(fileSecurity);
            }
            catch (Exception ex)
            {
                Console.Out.WriteLine(ex.Message);
                Environment.Exit(-2);
            }

        }
    }
}
