using System;
using CommandInterfaceHXP;

namespace CommandInterfaceHXPExample
{
    /// <summary>
    /// Opens the controller named on the command line ("host port [group]"), prints its firmware
    /// version, kills, initializes and homes a group, moves it absolute then relative, prints the
    /// position read back after each move, and closes.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("usage: CommandInterfaceHXPExample.exe host port [group]");
                return 2;
            }
            string group = args.Length > 2 ? args[2] : "HEXAPOD";
            const int nbAxes = 6;
            string version, errstring;
            double[] position;

            HXP hxp = new HXP();
            if (hxp.OpenInstrument(args[0], int.Parse(args[1]), HXP.TIMEOUT) != HXP.SUCCESS)
            {
                Console.WriteLine("cannot open " + args[0] + ":" + args[1]);
                return 1;
            }
            try
            {
                Check(hxp.FirmwareVersionGet(out version, out errstring), errstring);
                Console.WriteLine("firmware: " + version);
                // A group left initialized by an earlier run is killed first, so that it can be
                // initialized again.
                hxp.GroupKill(group, out errstring);
                Check(hxp.GroupInitialize(group, out errstring), errstring);
                Check(hxp.GroupHomeSearch(group, out errstring), errstring);

                Check(hxp.GroupMoveAbsolute(group, new double[] { 1, 2, 3, 0.1, 0.2, 0.3 }, nbAxes, out errstring), errstring);
                Check(hxp.GroupPositionCurrentGet(group, out position, nbAxes, out errstring), errstring);
                Console.WriteLine("after absolute move: " + string.Join(" ", position));

                Check(hxp.GroupMoveRelative(group, new double[] { 0.5, 0.5, 0.5, 0, 0, 0 }, nbAxes, out errstring), errstring);
                Check(hxp.GroupPositionCurrentGet(group, out position, nbAxes, out errstring), errstring);
                Console.WriteLine("after relative move: " + string.Join(" ", position));
                return 0;
            }
            catch (InvalidOperationException ex)
            {
                Console.WriteLine(ex.Message);
                return 1;
            }
            finally
            {
                hxp.CloseInstrument();
            }
        }

        static void Check(int result, string errstring)
        {
            if (result != HXP.SUCCESS)
                throw new InvalidOperationException("controller error: " + errstring);
        }
    }
}
