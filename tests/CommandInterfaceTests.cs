/*
 * Drives the HXP command client over TCP against a StandInController process and checks each group
 * of controller commands, then the error paths. xUnit builds a new instance for every test, so the
 * constructor opens a connection to a freshly started controller and Dispose closes it and ends
 * the process. Calls write their error text into the shared m_error field, which Ok shows when a
 * result is not SUCCESS. Tests that move the group call Ready first. WithDecimalComma wraps calls
 * that pass fractional numbers.
 */
using System;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using CommandInterfaceHXP;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Class HXP against the stand-in controller: each group of commands, then the error paths.
    /// </summary>
    public class CommandInterfaceTests : IDisposable
    {
        /// <summary>
        /// Group name for every group call; positioner names append a dot and a number to it, as in
        /// HEXAPOD.1.
        /// </summary>
        private const string Group = "HEXAPOD";
        /// <summary>
        /// Field initializers run before the constructor body, so the controller process is already
        /// listening on its Port when the constructor calls Open.
        /// </summary>
        private readonly StandInController m_controller = new StandInController();
        private readonly HXP m_hxp;
        /// <summary>
        /// Passed as the out error argument of nearly every call and overwritten each time, so Ok
        /// can show the text written by the call it checks.
        /// </summary>
        private string m_error;

        public CommandInterfaceTests()
        {
            m_hxp = Open();
        }

        public void Dispose()
        {
            // The client is closed before the controller process is killed, so the connection is
            // shut from this side first.
            m_hxp.CloseInstrument();
            m_controller.Dispose();
        }

        private HXP Open()
        {
            HXP hxp = new HXP();
            // Open asserts success, so a test that asks for a second client fails here if the
            // controller does not accept it.
            Assert.Equal(HXP.SUCCESS, hxp.OpenInstrument(StandInController.Address, m_controller.Port, HXP.TIMEOUT));
            return hxp;
        }

        /// <summary>Asserts that a call succeeded, showing its error text otherwise.</summary>
        private void Ok(int result)
        {
            // The result argument is evaluated before Ok runs, so m_error already holds the text
            // the same call wrote; on success the message is never shown.
            Assert.True(result == HXP.SUCCESS, m_error);
        }

        /// <summary>
        /// Initialization then home search, in that order: GroupLifecycleAndMoves reads status 0
        /// before this and 11 after it, and every test that moves the group calls it first.
        /// </summary>
        private void Ready()
        {
            Ok(m_hxp.GroupInitialize(Group, out m_error));
            Ok(m_hxp.GroupHomeSearch(Group, out m_error));
        }

        private double[] Position()
        {
            double[] position;
            // Six values are asked for, so the result can be compared with the six-element arrays
            // the move tests expect.
            Ok(m_hxp.GroupPositionCurrentGet(Group, out position, 6, out m_error));
            return position;
        }

        /// <summary>
        /// Runs the calls, and the threads they start, under a culture whose decimal separator is
        /// a comma and whose group separator is a period.
        /// </summary>
        internal static void WithDecimalComma(Action calls)
        {
            // The caller's culture is kept for restoring. The default for new threads is set as
            // well, so threads started inside the calls, such as the controls' worker threads in
            // ToolboxTests, also see the comma separator.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            CultureInfo.DefaultThreadCurrentCulture = Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                calls();
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
                // Reset to null rather than to a saved value, so threads created afterwards go
                // back to the system culture.
                CultureInfo.DefaultThreadCurrentCulture = null;
            }
        }

        /// <summary>
        /// TestTCP answers with the text it sent. CloseAllOtherSockets drops every connection
        /// except the caller's: the second client's next call fails while m_hxp still answers.
        /// After CloseInstrument every call, SetTimeout included, reports FAILURE, and the error
        /// text is Socket not opened.
        /// </summary>
        [Fact]
        public void ConnectionEchoesTimesOutAndClosesOtherSockets()
        {
            string reply;
            Ok(m_hxp.SetTimeout(2000, 2000));
            Ok(m_hxp.TestTCP("ping", out reply, out m_error));
            Assert.Equal("ping", reply);

            // A second connection to the same controller process, opened only so it can be closed
            // from the other connection.
            HXP other = Open();
            Ok(other.TestTCP("other", out reply, out m_error));
            Ok(m_hxp.CloseAllOtherSockets(out m_error));
            Assert.Equal(HXP.FAILURE, other.TestTCP("ping", out reply, out m_error));
            Ok(m_hxp.TestTCP("still open", out reply, out m_error));

            Assert.Equal(HXP.SUCCESS, m_hxp.CloseInstrument());
            Assert.Equal(HXP.FAILURE, m_hxp.TestTCP("ping", out reply, out m_error));
            Assert.Equal("Socket not opened", m_error);
            Assert.Equal(HXP.FAILURE, m_hxp.SetTimeout(1000, 1000));
        }

        /// <summary>
        /// ErrorStringGet turns code -1000 into the text Unknown command. The kernel load check
        /// only requires the total not to be below the corrector share. The timer must read back
        /// the 25 it was set to.
        /// </summary>
        [Fact]
        public void ControllerInformationAndTimers()
        {
            string text;
            int ticks;
            double load, corrector, profiler, servitudes, elapsed;
            Ok(m_hxp.FirmwareVersionGet(out text, out m_error));
            Assert.Contains("stand-in", text);
            Ok(m_hxp.ErrorStringGet(-1000, out text, out m_error));
            Assert.Equal("Unknown command", text);
            Ok(m_hxp.ElapsedTimeGet(out elapsed, out m_error));
            Assert.True(elapsed >= 0);
            Ok(m_hxp.ControllerMotionKernelTimeLoadGet(out load, out corrector, out profiler, out servitudes, out m_error));
            Assert.True(load >= corrector);

            Ok(m_hxp.TimerSet("Timer1", 25, out m_error));
            Ok(m_hxp.TimerGet("Timer1", out ticks, out m_error));
            Assert.Equal(25, ticks);

            // The object list is expected to contain the hexapod group's name.
            Ok(m_hxp.ObjectsListGet(out text, out m_error));
            Assert.Contains(Group, text);
        }

        /// <summary>
        /// Group status codes are compared as plain numbers: 0 before Ready, 11 after it, 20 once
        /// motion is disabled and 7 after the kill.
        /// </summary>
        [Fact]
        public void GroupLifecycleAndMoves()
        {
            int status;
            string text;
            Ok(m_hxp.GroupStatusGet(Group, out status, out m_error));
            Assert.Equal(0, status);
            Ready();
            Ok(m_hxp.GroupStatusGet(Group, out status, out m_error));
            Assert.Equal(11, status);

            // The read-back must match exactly under de-DE, which checks that sending and reading
            // fractional coordinates does not follow the thread culture. The relative move adds
            // element by element: {1,2,3,0.1,0.2,0.3} plus {0.5,-1,0,0,0,0.2} gives
            // {1.5,1,3,0.1,0.2,0.5}.
            WithDecimalComma(() =>
            {
                Ok(m_hxp.GroupMoveAbsolute(Group, new double[] { 1, 2, 3, 0.1, 0.2, 0.3 }, 6, out m_error));
                Assert.Equal(new double[] { 1, 2, 3, 0.1, 0.2, 0.3 }, Position());
                Ok(m_hxp.GroupMoveRelative(Group, new double[] { 0.5, -1, 0, 0, 0, 0.2 }, 6, out m_error));
                Assert.Equal(new double[] { 1.5, 1, 3, 0.1, 0.2, 0.5 }, Position());
            });

            Ok(m_hxp.GroupMotionDisable(Group, out m_error));
            Ok(m_hxp.GroupStatusGet(Group, out status, out m_error));
            Assert.Equal(20, status);
            // With motion disabled the move is refused and FAILURE comes back; motion is enabled
            // again before the kill.
            Assert.Equal(HXP.FAILURE, m_hxp.GroupMoveRelative(Group, new double[] { 1, 0, 0, 0, 0, 0 }, 6, out m_error));
            Ok(m_hxp.GroupMotionEnable(Group, out m_error));
            Ok(m_hxp.GroupKill(Group, out m_error));
            Ok(m_hxp.GroupStatusGet(Group, out status, out m_error));
            // The string for the status after the kill is only checked for being non-empty.
            Ok(m_hxp.GroupStatusStringGet(status, out text, out m_error));
            Assert.Equal(7, status);
            Assert.NotEmpty(text);
        }

        /// <summary>
        /// The Work system is shifted by (1,2,3) with no rotation. An absolute move to (1,1,1) in
        /// Work therefore lands at group position (2,3,4). The incremental step (0,0,-1,0,0,0.5)
        /// then gives (2,3,3,0,0,0.5).
        /// </summary>
        [Fact]
        public void HexapodMovesInCoordinateSystems()
        {
            double x, y, z, u, v, w;
            Ready();
            Ok(m_hxp.HexapodCoordinateSystemSet(Group, "Work", 1, 2, 3, 0, 0, 0, out m_error));
            Ok(m_hxp.HexapodCoordinateSystemGet(Group, "Work", out x, out y, out z, out u, out v, out w, out m_error));
            Assert.Equal(new[] { 1.0, 2, 3, 0, 0, 0 }, new[] { x, y, z, u, v, w });

            Ok(m_hxp.HexapodMoveAbsolute(Group, "Work", 1, 1, 1, 0, 0, 0, out m_error));
            Assert.Equal(new double[] { 2, 3, 4, 0, 0, 0 }, Position());
            WithDecimalComma(() => Ok(m_hxp.HexapodMoveIncremental(Group, "Work", 0, 0, -1, 0, 0, 0.5, out m_error)));
            Assert.Equal(new double[] { 2, 3, 3, 0, 0, 0.5 }, Position());
        }

        /// <summary>
        /// Each setter on positioner HEXAPOD.1 is followed by its getter. The SGamma values 10, 20,
        /// 0.01 and 0.05 are sent under the comma culture and must still read back exactly.
        /// PositionerBacklashGet returns both the value and a status text, which reads Enabled
        /// after PositionerBacklashEnable.
        /// </summary>
        [Fact]
        public void PositionerSettingsAreReadBack()
        {
            const string positioner = Group + ".1";
            double velocity, acceleration, minimumJerk, maximumJerk, minimum, maximum, backlash;
            string status, value;
            WithDecimalComma(() => Ok(m_hxp.PositionerSGammaParametersSet(positioner, 10, 20, 0.01, 0.05, out m_error)));
            Ok(m_hxp.PositionerSGammaParametersGet(positioner, out velocity, out acceleration, out minimumJerk, out maximumJerk, out m_error));
            Assert.Equal(new[] { 10, 20, 0.01, 0.05 }, new[] { velocity, acceleration, minimumJerk, maximumJerk });

            Ok(m_hxp.PositionerUserTravelLimitsSet(positioner, -5, 5, out m_error));
            Ok(m_hxp.PositionerUserTravelLimitsGet(positioner, out minimum, out maximum, out m_error));
            Assert.Equal(new[] { -5.0, 5 }, new[] { minimum, maximum });

            Ok(m_hxp.PositionerBacklashSet(positioner, 0.002, out m_error));
            Ok(m_hxp.PositionerBacklashEnable(positioner, out m_error));
            Ok(m_hxp.PositionerBacklashGet(positioner, out backlash, out status, out m_error));
            Assert.Equal(0.002, backlash);
            Assert.Equal("Enabled", status);

            Ok(m_hxp.PositionerStageParameterSet(positioner, "Name", "Leg", out m_error));
            Ok(m_hxp.PositionerStageParameterGet(positioner, "Name", out value, out m_error));
            Assert.Equal("Leg", value);
        }

        /// <summary>
        /// One internal data type is configured and read back by its full name. The group is moved
        /// to X = 4 before GatheringRun(3, 1), so the controller should hold 3 points and the first
        /// data line should read 4. The external configuration is then set and read on its own.
        /// </summary>
        [Fact]
        public void GatheringInternalAndExternal()
        {
            string type, line;
            int current, maximum;
            Ready();
            Ok(m_hxp.GatheringConfigurationSet(new[] { Group + ".1.CurrentPosition" }, out m_error));
            Ok(m_hxp.GatheringConfigurationGet(out type, out m_error));
            Assert.Equal(Group + ".1.CurrentPosition", type);
            Ok(m_hxp.GroupMoveAbsolute(Group, new double[] { 4, 0, 0, 0, 0, 0 }, 6, out m_error));
            Ok(m_hxp.GatheringRun(3, 1, out m_error));
            Ok(m_hxp.GatheringCurrentNumberGet(out current, out maximum, out m_error));
            Assert.Equal(3, current);
            Ok(m_hxp.GatheringDataGet(0, out line, out m_error));
            Assert.Equal("4", line);

            Ok(m_hxp.GatheringExternalConfigurationSet(new[] { "ExternalLatchPosition" }, out m_error));
            Ok(m_hxp.GatheringExternalConfigurationGet(out type, out m_error));
            Assert.Equal("ExternalLatchPosition", type);
        }

        /// <summary>
        /// Trigger and action are each given as a name plus four parallel parameter arrays.
        /// EventExtendedStart returns the id that EventExtendedGet and EventExtendedRemove take,
        /// and after removal a Get with that id fails.
        /// </summary>
        [Fact]
        public void ExtendedEventsAndActions()
        {
            int id;
            string trigger, action;
            Ok(m_hxp.EventExtendedConfigurationTriggerSet(new[] { "Always" }, new[] { "0" }, new[] { "0" }, new[] { "0" }, new[] { "0" }, out m_error));
            Ok(m_hxp.EventExtendedConfigurationActionSet(new[] { "GPIO1.DO.DOToggle" }, new[] { "1" }, new[] { "0" }, new[] { "0" }, new[] { "0" }, out m_error));
            Ok(m_hxp.EventExtendedStart(out id, out m_error));
            Ok(m_hxp.EventExtendedGet(id, out trigger, out action, out m_error));
            Assert.StartsWith("Always", trigger);
            Assert.StartsWith("GPIO1.DO.DOToggle", action);
            Ok(m_hxp.EventExtendedRemove(id, out m_error));
            Assert.Equal(HXP.FAILURE, m_hxp.EventExtendedGet(id, out trigger, out action, out m_error));
        }

        [Fact]
        public void GlobalArraysAndGPIO()
        {
            string text;
            double number;
            double[] analog;
            int digital;
            Ok(m_hxp.GlobalArraySet(3, "hello", out m_error));
            Ok(m_hxp.GlobalArrayGet(3, out text, out m_error));
            Assert.Equal("hello", text);
            // The double is sent under the comma culture and must still read back as 2.5.
            WithDecimalComma(() => Ok(m_hxp.DoubleGlobalArraySet(4, 2.5, out m_error)));
            Ok(m_hxp.DoubleGlobalArrayGet(4, out number, out m_error));
            Assert.Equal(2.5, number);

            // GPIOAnalogSet changes only the channels it names: setting DAC2 to 3 after setting
            // both channels leaves DAC1 at 1.5.
            Ok(m_hxp.GPIOAnalogSet(new[] { "GPIO2.DAC1", "GPIO2.DAC2" }, new[] { 1.5, -2 }, out m_error));
            Ok(m_hxp.GPIOAnalogSet(new[] { "GPIO2.DAC2" }, new[] { 3.0 }, out m_error));
            Ok(m_hxp.GPIOAnalogGet(new[] { "GPIO2.DAC1", "GPIO2.DAC2" }, out analog, out m_error));
            Assert.Equal(new[] { 1.5, 3 }, analog);

            // The digital call takes a mask and then a value; with mask 0x0F and value 0x0A the
            // output reads back as 0x0A.
            Ok(m_hxp.GPIODigitalSet("GPIO1.DO", 0x0F, 0x0A, out m_error));
            Ok(m_hxp.GPIODigitalGet("GPIO1.DO", out digital, out m_error));
            Assert.Equal(0x0A, digital);
        }

        /// <summary>
        /// Login comes first. The script, module and EEPROM calls are only checked for success,
        /// with two exceptions: the waited script must return its argument 7 as output, and the
        /// task name from OptionalModuleExecute is passed to OptionalModuleKill. Controller status
        /// reads 1 after PrepareForUpdate and 0 after Reboot.
        /// </summary>
        [Fact]
        public void ScriptsModulesLoginAndUpdate()
        {
            string output, task;
            int status;
            Ok(m_hxp.Login("Administrator", "Administrator", out m_error));
            Ok(m_hxp.TCLScriptExecute("script.tcl", "Task1", "0", out m_error));
            Ok(m_hxp.TCLScriptKill("Task1", out m_error));
            Ok(m_hxp.TCLScriptExecuteAndWait("script.tcl", "Task2", "7", out output, out m_error));
            Assert.Equal("7", output);
            Ok(m_hxp.OptionalModuleExecute("Module.so", out task, out m_error));
            Ok(m_hxp.OptionalModuleKill(task, out m_error));
            Ok(m_hxp.EEPROMCIESet(1, "Reference", out m_error));

            Ok(m_hxp.PrepareForUpdate(out m_error));
            Ok(m_hxp.ControllerStatusGet(out status, out m_error));
            Assert.Equal(1, status);
            Ok(m_hxp.Reboot(out m_error));
            Ok(m_hxp.ControllerStatusGet(out status, out m_error));
            Assert.Equal(0, status);
        }

        /// <summary>
        /// FreePort returns a port whose listener is already stopped, so the open fails within its
        /// 500 ms timeout. A command on that client then reports the text Socket not opened.
        /// </summary>
        [Fact]
        public void NoControllerListeningFailsToOpenAndCommandsSaySo()
        {
            HXP hxp = new HXP();
            string version;
            Assert.Equal(HXP.FAILURE, hxp.OpenInstrument(StandInController.Address, StandInController.FreePort(), 500));
            Assert.Equal(HXP.FAILURE, hxp.FirmwareVersionGet(out version, out m_error));
            Assert.Equal("Socket not opened", m_error);
        }

        /// <summary>
        /// Index 99 makes the controller answer with code -1001. The client returns FAILURE, puts
        /// the code itself in the error text and leaves the string out parameter empty.
        /// </summary>
        [Fact]
        public void NonZeroCodeInTheReplyIsTheErrorString()
        {
            string text;
            Assert.Equal(HXP.FAILURE, m_hxp.GlobalArrayGet(99, out text, out m_error));
            Assert.Equal("-1001", m_error);
            Assert.Equal(string.Empty, text);
        }

        /// <summary>
        /// A raw listener answers instead of the controller process, so the reply bytes are exactly
        /// as written. The first reply is the text garbage followed by EndOfAPI, and garbage
        /// becomes the error text. The second reply is EndOfAPI alone, which gives Empty response.
        /// </summary>
        [Fact]
        public void ShortOrEmptyReplyIsAnError()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Thread controller = new Thread(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    NetworkStream stream = client.GetStream();
                    foreach (string reply in new[] { "garbageEndOfAPI", "EndOfAPI" })
                    {
                        // Each pass reads one request before writing one reply, so the two replies
                        // pair with the two FirmwareVersionGet calls; a single read of up to 256
                        // bytes is taken as the whole request.
                        stream.Read(new byte[256], 0, 256);
                        byte[] bytes = Encoding.ASCII.GetBytes(reply);
                        stream.Write(bytes, 0, bytes.Length);
                    }
                }
            });
            controller.Start();

            HXP hxp = new HXP();
            string version;
            // The listener was bound to port 0, so the port the system chose is read back from its
            // endpoint.
            Ok(hxp.OpenInstrument(StandInController.Address, ((IPEndPoint)listener.LocalEndpoint).Port, HXP.TIMEOUT));
            Assert.Equal(HXP.FAILURE, hxp.FirmwareVersionGet(out version, out m_error));
            Assert.Equal("garbage", m_error);
            Assert.Equal(HXP.FAILURE, hxp.FirmwareVersionGet(out version, out m_error));
            Assert.Equal("Empty response", m_error);
            // The client is closed before the join; the thread ends after its second reply, when
            // the using block disposes its side of the connection.
            hxp.CloseInstrument();
            controller.Join();
            listener.Stop();
        }
    }
}
