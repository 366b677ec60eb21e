// Stand-in for the HXP hexapod controller, a device that this project does not rebuild: a small
// program for the tests and the examples that answers what class HXP (002_CommandInterfaceHXP)
// sends and parses; it is NOT the real controller and knows nothing of its firmware.
// Run: mono HXPController.exe [port]  (default 5001, 0 picks a free port); listens on 127.0.0.1
// only, a thread per client, and prints one "listening" line once ready.
// Protocol: Name(arg,...) with no line end in, "<code>,<values...>,EndOfAPI" with no line end out.
// Arguments written double*, int*, char*, bool* are outputs, one value each in order; the rest
// are inputs. Each ...Set keeps its inputs and the ...Get with the same leading inputs answers
// the rest; moves and lifecycle commands keep each group's positions and status; lists use ';'
// (a reply field holds no comma). A Get of what was never set, or an unknown command, answers
// a non-zero code that ErrorStringGet explains.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

static class HXPController
{
    const string Version = "HXP controller stand-in 1.0";
    const int NotInit = 0, Killed = 7, ReadyHome = 11, ReadyMove = 12, Disabled = 20, NotRef = 42;
    const int ErrUnknownCmd = -1000, ErrNotSet = -1001, ErrArgs = -1002, ErrUnknown = -1003,
        ErrState = -1004, ErrLimits = -1005, ErrCode = -1006, Axes = 6, MaxSamples = 100000;
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    // Code -> text tables: "<Table>StringGet(code,char*)" and "<Table>ListGet(char*)" read them.
    static readonly Dictionary<string, Dictionary<int, string>> Codes = new Dictionary<string, Dictionary<int, string>>
    {
        { "Error", new Dictionary<int, string> { { 0, "Success" }, { ErrUnknownCmd, "Unknown command" }, { ErrNotSet, "Value never set" },
            { ErrArgs, "Wrong number or type of arguments" }, { ErrUnknown, "Unknown group or positioner or index or task or ID" },
            { ErrState, "Group state does not allow this command" }, { ErrLimits, "Target outside the user travel limits" }, { ErrCode, "Unknown code" } } },
        { "GroupStatus", new Dictionary<int, string> { { NotInit, "Not initialized" }, { Killed, "Not initialized after GroupKill or KillAll" },
            { ReadyHome, "Ready after home search" }, { ReadyMove, "Ready after motion or enable" }, { Disabled, "Disabled" },
            { NotRef, "Not referenced (home search needed)" } } },
        { "PositionerError", new Dictionary<int, string> { { 0, "No error" }, { 1, "Move refused (target outside the user travel limits)" } } },
        { "PositionerHardwareStatus", new Dictionary<int, string> { { 0, "Motor on" }, { 1, "Motor off" } } },
        { "PositionerDriverStatus", new Dictionary<int, string> { { 0, "Driver enabled" }, { 1, "Driver disabled" } } },
        { "ControllerStatus", new Dictionary<int, string> { { 0, "Ready" }, { 1, "Prepared for update (reboot needed)" } } },
    };
    static readonly Dictionary<string, string> Lists = new Dictionary<string, string>
    {
        { "EventListGet", "Immediate;Always;Timer;MotionStart;MotionEnd;MotionState;DILowHigh;DIHighLow" },
        { "ActionListGet", "DOToggle;DOPulse;DOSet;DACSet;ExecuteTCLScript;KillTCLScript;GatheringRun;GatheringOneData;ExternalGatheringRun" },
        { "ReferencingActionListGet", "SetPosition;LatchOnIndex;MoveToPreviouslyLatchedPosition" },
        { "ReferencingSensorListGet", "Index;MechanicalZero;MinusEndOfRun;PlusEndOfRun" },
    };
    // Readings of the stand-in at power-up, for Gets that have no matching Set.
    static readonly Dictionary<string, string> PowerUp = new Dictionary<string, string>
    {
        { "CPUCoreAndBoardSupplyVoltagesGet", "1.2 1.5 3.3 5 12 -12 -5 5" }, { "CPUTemperatureAndFanSpeedGet", "40 3000" },
        { "ControllerMotionKernelTimeLoadGet", "0.2 0.1 0.05 0.05" }, { "GatheringUserDatasGet", "0 0 0 0 0 0 0 0" },
        { "ControllerMotionKernelPeriodMinMaxGet", "0.0001 0.0001 0.0004 0.0004 0.0004 0.0004" },
        { "PositionerEncoderAmplitudeValuesGet", "1 1 1 1" }, { "PositionerEncoderCalibrationParametersGet", "0 0 1 0" },
        { "PositionerMaximumVelocityAndAccelerationGet", "10 40" },
        { "PositionerSGammaPreviousMotionTimesGet", "0 0" },   // moves here take no time
    };
    static readonly HashSet<string> Known = Expand(
        "PositionerCorrector: NotchFiltersGet NotchFiltersSet PIDDualFFVoltageGet PIDDualFFVoltageSet PIDFFAccelerationGet " +
        "PIDFFAccelerationSet PIDFFVelocityGet PIDFFVelocitySet PIPositionGet PIPositionSet TypeGet|Positioner: BacklashDisable " +
        "BacklashEnable BacklashGet BacklashSet CurrentVelocityAccelerationFiltersGet CurrentVelocityAccelerationFiltersSet " +
        "DriverStatusGet DriverStatusListGet DriverStatusStringGet EncoderAmplitudeValuesGet EncoderCalibrationParametersGet ErrorGet " +
        "ErrorListGet ErrorRead ErrorStringGet HardInterpolatorFactorGet HardInterpolatorFactorSet HardwareStatusGet " +
        "HardwareStatusListGet HardwareStatusStringGet MaximumVelocityAndAccelerationGet MotionDoneGet MotionDoneSet " +
        "SGammaExactVelocityAjustedDisplacementGet SGammaParametersGet SGammaParametersSet SGammaPreviousMotionTimesGet StageParameterGet " +
        "StageParameterSet UserTravelLimitsGet UserTravelLimitsSet|Group: CorrectorOutputGet HomeSearch HomeSearchAndRelativeMove " +
        "Initialize InitializeWithEncoderCalibration Kill MotionDisable MotionEnable MoveAbort MoveAbsolute MoveRelative " +
        "PositionCorrectedProfilerGet PositionCurrentGet PositionSetpointGet PositionTargetGet ReadyAtPosition StatusGet StatusListGet " +
        "StatusStringGet|GatheringExternal: ConfigurationGet ConfigurationSet CurrentNumberGet ListGet StopAndSave|Gathering: " +
        "ConfigurationGet ConfigurationSet CurrentNumberGet DataAcquire DataGet ExtendedListGet ListGet Reset Run Stop StopAndSave " +
        "UserDatasGet|EventExtended: AllGet ConfigurationActionGet ConfigurationActionSet ConfigurationTriggerGet ConfigurationTriggerSet " +
        "Get Remove Start Wait|Event: Add Get ListGet Remove Wait|Hexapod: CoordinateSystemGet CoordinateSystemSet CoordinatesGet " +
        "MoveAbsolute MoveIncremental|Controller: MotionKernelPeriodMinMaxGet MotionKernelPeriodMinMaxReset MotionKernelTimeLoadGet " +
        "StatusGet StatusStringGet|GPIO: AnalogGainGet AnalogGainSet AnalogGet AnalogSet DigitalGet DigitalSet|EEPROM: CIESet " +
        "DACOffsetCIESet DriverSet INTSet|TCLScript: Execute ExecuteAndWait Kill|: APIExtendedListGet APIListGet ActionExtendedListGet " +
        "ActionListGet CPUCoreAndBoardSupplyVoltagesGet CPUTemperatureAndFanSpeedGet CloseAllOtherSockets DoubleGlobalArrayGet " +
        "DoubleGlobalArraySet ElapsedTimeGet ErrorListGet ErrorStringGet FirmwareVersionGet GlobalArrayGet GlobalArraySet " +
        "HardwareDriverAndStageGet HardwareInternalListGet KillAll Login ObjectsListGet OptionalModuleExecute OptionalModuleKill " +
        "PrepareForUpdate Reboot ReferencingActionListGet ReferencingSensorListGet RestartApplication TestTCP TimerGet TimerSet");

    class Group { public int Status = NotInit; public double[] Pos = new double[Axes]; }

    // State, all guarded by Lock. Reset() is power-up (also Reboot and RestartApplication).
    static readonly object Lock = new object();
    static readonly List<TcpClient> Clients = new List<TcpClient>();
    static Dictionary<string, Group> groups;
    static Dictionary<string, string[]> store;     // "SetName|in1|in2..." -> all inputs of the last Set
    static Dictionary<string, int> posErrors;
    static Dictionary<string, List<string>> events;
    static SortedDictionary<int, string[]> extEvents;
    static List<string> samples; static HashSet<string> tasks;
    static int nextId, controllerStatus; static Stopwatch clock;

    static void Reset()
    {
        groups = new Dictionary<string, Group> { { "HEXAPOD", new Group() } };   // the HXP's one group
        store = new Dictionary<string, string[]>(); posErrors = new Dictionary<string, int>();
        events = new Dictionary<string, List<string>>(); extEvents = new SortedDictionary<int, string[]>();
        samples = new List<string>(); tasks = new HashSet<string>();
        nextId = 0; controllerStatus = 0; clock = Stopwatch.StartNew();
    }

    static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0], Inv) : 5001;
        Reset();
        var listener = new TcpListener(IPAddress.Loopback, port); listener.Start();
        Console.WriteLine("HXP controller stand-in listening on 127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        Console.Out.Flush();
        while (true) { TcpClient client = listener.AcceptTcpClient(); new Thread(() => Serve(client)) { IsBackground = true }.Start(); }
    }

    // Reads commands up to the parenthesis that closes the first '(' and answers each one.
    static void Serve(TcpClient client)
    {
        lock (Lock) Clients.Add(client);
        try
        {
            NetworkStream stream = client.GetStream();
            Decoder decoder = Encoding.UTF8.GetDecoder();
            var text = new StringBuilder();
            byte[] buffer = new byte[4096]; char[] chars = new char[4096];
            int depth = 0, n;
            while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
            {
                int count = decoder.GetChars(buffer, 0, n, chars, 0);
                for (int i = 0; i < count; i++)
                {
                    char c = chars[i];
                    if (text.Length == 0 && char.IsWhiteSpace(c)) continue;
                    text.Append(c);
                    if (c == '(') depth++;
                    if (!((c == ')' && depth > 0 && --depth == 0) || (c == '\n' && depth == 0))) continue;
                    byte[] reply = Encoding.UTF8.GetBytes(Answer(text.ToString().Trim(), client));
                    stream.Write(reply, 0, reply.Length); text.Clear();
                }
            }
        }
        catch (Exception) { }   // the client went away or was closed by CloseAllOtherSockets
        finally { lock (Lock) Clients.Remove(client); client.Close(); }
    }

    static string Answer(string text, TcpClient self)
    {
        int p = text.IndexOf('(');
        string name = (p < 0 ? text : text.Substring(0, p)).Trim();
        List<string> args = p < 0 ? new List<string>() : Split(text.Substring(p + 1, text.Length - p - 2));
        string[] ins = args.Where(a => !IsOutput(a)).ToArray(), outs = args.Where(IsOutput).ToArray();
        var values = new List<string>();
        int code;
        lock (Lock)
            try { code = Known.Contains(name) ? Run(name, ins, outs, values, self) : ErrUnknownCmd; }
            catch (Exception) { code = ErrArgs; }   // missing or unreadable inputs
        if (code == 0 && values.Count != outs.Length) code = ErrArgs;
        for (int i = 0; code == 0 && i < outs.Length; i++)
            if ((values[i] = Format(outs[i], values[i])) == null) code = ErrArgs;
        return code != 0 ? code.ToString(Inv) + ",EndOfAPI" : "0," + string.Concat(values.Select(v => v + ",")) + "EndOfAPI";
    }

    static int Run(string name, string[] ins, string[] outs, List<string> v, TcpClient self)
    {
        Group g;
        if (name.StartsWith("PositionerCorrector") && name.EndsWith("Set") && !name.Contains("Notch"))
            Store("PositionerCorrectorTypeSet", new[] { ins[0], name.Substring(19, name.Length - 22) });
        switch (name)
        {
            // Lifecycle and moves.
            case "GroupInitialize": case "GroupInitializeWithEncoderCalibration":
                if (!groups.TryGetValue(ins[0], out g)) groups[ins[0]] = g = new Group();
                if (g.Status != NotInit && g.Status != Killed) return ErrState;
                g.Status = NotRef; return 0;
            case "GroupHomeSearch": case "GroupReadyAtPosition": return Move(ins, 1, true, false, null);
            case "GroupHomeSearchAndRelativeMove": return Move(ins, 1, true, true, null);
            case "GroupMoveAbsolute": return Move(ins, 1, false, false, null);
            case "GroupMoveRelative": return Move(ins, 1, false, true, null);
            case "HexapodMoveAbsolute": return Move(ins, 2, false, false, Origin(ins[0], ins[1]));
            case "HexapodMoveIncremental": return Move(ins, 2, false, true, null);
            case "GroupMotionDisable": case "GroupMotionEnable": case "GroupMoveAbort": case "GroupKill":
                if (!groups.TryGetValue(ins[0], out g)) return ErrUnknown;
                bool ready = g.Status == ReadyHome || g.Status == ReadyMove;
                if (name == "GroupKill") g.Status = Killed;
                else if (name == "GroupMotionEnable") { if (g.Status != Disabled) return ErrState; g.Status = ReadyMove; }
                else if (!ready) return ErrState;
                else if (name == "GroupMotionDisable") g.Status = Disabled;
                return 0;
            case "KillAll": foreach (Group each in groups.Values) each.Status = Killed; return 0;
            case "GroupStatusGet":
                if (!groups.TryGetValue(ins[0], out g)) return ErrUnknown;
                v.Add(g.Status.ToString(Inv)); return 0;
            case "GroupPositionCurrentGet": case "GroupPositionSetpointGet": case "GroupPositionTargetGet": case "GroupCorrectorOutputGet":
                if (!groups.TryGetValue(ins[0], out g)) return ErrUnknown;
                for (int i = 0; i < outs.Length && i < Axes; i++) v.Add(name == "GroupCorrectorOutputGet" ? "0" : Num(g.Pos[i]));
                return 0;
            case "GroupPositionCorrectedProfilerGet":   // no correction map: positions come back as given
                if (!groups.ContainsKey(ins[0])) return ErrUnknown;
                v.Add(ins[1]); v.Add(ins[2]); return 0;
            case "HexapodCoordinatesGet":   // coordinate systems are offsets of the origin (rotations ignored)
                for (int i = 0; i < Axes; i++) v.Add(Num(D(ins[3 + i]) + Origin(ins[0], ins[1])[i] - Origin(ins[0], ins[2])[i]));
                return 0;
            // Positioners.
            case "PositionerErrorGet": case "PositionerErrorRead":   // Get also clears the error
                v.Add(posErrors.ContainsKey(ins[0]) ? posErrors[ins[0]].ToString(Inv) : "0");
                if (name == "PositionerErrorGet") posErrors.Remove(ins[0]);
                return 0;
            case "PositionerHardwareStatusGet": case "PositionerDriverStatusGet":
                if (!groups.TryGetValue(GroupOf(ins[0]), out g)) return ErrUnknown;
                v.Add(g.Status == ReadyHome || g.Status == ReadyMove ? "0" : "1"); return 0;
            case "PositionerBacklashEnable": case "PositionerBacklashDisable":
                Store("PositionerBacklashStatusSet", new[] { ins[0], name.Substring(18) + "d" }); return 0;
            case "PositionerBacklashGet":
                v.Add(Value("PositionerBacklashSet", ins[0])); v.Add(Value("PositionerBacklashStatusSet", ins[0]) ?? "Disabled");
                return v[0] == null ? ErrNotSet : 0;
            case "PositionerSGammaExactVelocityAjustedDisplacementGet": v.Add(ins[1]); return 0;
            case "HardwareDriverAndStageGet":   // plugs 1..6 drive the positioners of HEXAPOD
                if (int.Parse(ins[0], Inv) < 1 || int.Parse(ins[0], Inv) > Axes) return ErrUnknown;
                v.Add("StandInDriver"); v.Add("HEXAPOD." + int.Parse(ins[0], Inv)); return 0;
            // GPIO: name/value lists keep one value per name; digital outputs obey the mask.
            case "GPIOAnalogSet": case "GPIOAnalogGainSet":
                if (ins.Length == 0 || ins.Length % 2 != 0) return ErrArgs;
                for (int i = 0; i < ins.Length; i += 2) Store(name, new[] { ins[i], ins[i + 1] });
                return 0;
            case "GPIOAnalogGet": case "GPIOAnalogGainGet":
                if (ins.Length != outs.Length) return ErrArgs;
                foreach (string gpio in ins) v.Add(Value(name.Replace("Get", "Set"), gpio));
                return v.Contains(null) ? ErrNotSet : 0;
            case "GPIODigitalSet":
                long old = (long)D(Value(name, ins[0]) ?? "0"), mask = (long)D(ins[1]);
                Store(name, new[] { ins[0], ((old & ~mask) | ((long)D(ins[2]) & mask)).ToString(Inv) }); return 0;
            // Events and actions.
            case "EventAdd":
                if (ins.Length != 7) return ErrArgs;
                if (!events.ContainsKey(ins[0])) events[ins[0]] = new List<string>();
                events[ins[0]].Add(string.Join(" ", ins.Skip(1))); return 0;
            case "EventGet":
                if (!events.ContainsKey(ins[0]) || events[ins[0]].Count == 0) return ErrNotSet;
                v.Add(string.Join(";", events[ins[0]])); return 0;
            case "EventRemove":
                if (!events.ContainsKey(ins[0]) || events[ins[0]].RemoveAll(e => e.StartsWith(ins[1] + " " + ins[2] + " ")) == 0) return ErrUnknown;
                return 0;
            case "EventExtendedStart":   // the current trigger and action configurations get an ID
                string[] trigger, action;
                if (!store.TryGetValue("EventExtendedConfigurationTriggerSet|", out trigger) || !store.TryGetValue("EventExtendedConfigurationActionSet|", out action)) return ErrNotSet;
                extEvents[++nextId] = new[] { string.Join(";", trigger), string.Join(";", action) };
                v.Add(nextId.ToString(Inv)); return 0;
            case "EventExtendedGet": case "EventExtendedRemove":
                if (!extEvents.ContainsKey(int.Parse(ins[0], Inv))) return ErrUnknown;
                if (name == "EventExtendedRemove") extEvents.Remove(int.Parse(ins[0], Inv)); else v.AddRange(extEvents[int.Parse(ins[0], Inv)]);
                return 0;
            case "EventExtendedAllGet":   // items "ID:trigger:action" joined by '|'
                if (extEvents.Count == 0) return ErrNotSet;
                v.Add(string.Join("|", extEvents.Select(e => e.Key + ":" + e.Value[0] + ":" + e.Value[1]))); return 0;
            // Gathering: samples are snapshots of the configured types, taken at once.
            case "GatheringReset":
                foreach (string key in store.Keys.Where(k => k.StartsWith("GatheringConfigurationSet|")).ToList()) store.Remove(key);
                samples.Clear(); return 0;
            case "GatheringRun": case "GatheringDataAcquire":
                string[] types;
                if (!store.TryGetValue("GatheringConfigurationSet|", out types)) return ErrNotSet;
                int count = name == "GatheringRun" ? int.Parse(ins[0], Inv) : 1;
                if (count < 1 || count > MaxSamples) return ErrArgs;
                if (name == "GatheringRun" || samples.Count + count > MaxSamples) samples.Clear();
                for (int i = 0; i < count; i++) samples.Add(string.Join(";", types.Select(Sample)));
                return 0;
            case "GatheringCurrentNumberGet": v.Add(samples.Count.ToString(Inv)); v.Add(MaxSamples.ToString(Inv)); return 0;
            case "GatheringExternalCurrentNumberGet":   // nothing here triggers an external sample
                if (!store.ContainsKey("GatheringExternalConfigurationSet|")) return ErrNotSet;
                v.Add("0"); v.Add(MaxSamples.ToString(Inv)); return 0;
            case "GatheringDataGet":
                if (int.Parse(ins[0], Inv) < 0 || int.Parse(ins[0], Inv) >= samples.Count) return ErrUnknown;
                v.Add(samples[int.Parse(ins[0], Inv)]); return 0;
            // Scripts, modules, controller.
            case "TCLScriptExecute": if (ins.Length < 2) return ErrArgs; tasks.Add(ins[1]); return 0;
            // A real controller answers with what the script outputs once it ends; here the reply
            // is the arguments after the task name, joined by ';', with no script run.
            case "TCLScriptExecuteAndWait": if (ins.Length < 2) return ErrArgs; v.Add(string.Join(";", ins.Skip(2))); return 0;
            // No module is loaded or run, unlike a real controller; the file name without its
            // extension is answered and kept as a task name for OptionalModuleKill.
            case "OptionalModuleExecute": v.Add(Path.GetFileNameWithoutExtension(ins[0])); tasks.Add(v[0]); return 0;
            case "TCLScriptKill": case "OptionalModuleKill": return tasks.Remove(ins[0]) ? 0 : ErrUnknown;
            // Any two non-empty strings log in here, while a real controller checks the name and
            // password against its user accounts.
            case "Login": return ins.Length == 2 && ins[0] != "" && ins[1] != "" ? 0 : ErrArgs;
            // Always the fixed Version text, not a real firmware version.
            case "FirmwareVersionGet": v.Add(Version); return 0;
            case "TestTCP": v.Add(string.Join(",", ins)); return 0;
            case "ElapsedTimeGet": v.Add(Num(clock.Elapsed.TotalSeconds)); return 0;
            case "ControllerStatusGet": v.Add(controllerStatus.ToString(Inv)); return 0;
            // Only the status that ControllerStatusGet reports changes; nothing is prepared for an
            // update, unlike on a real controller.
            case "PrepareForUpdate": controllerStatus = 1; return 0;
            // The state is reset at once, and this connection and all others stay open; a real
            // controller drops its connections while it restarts.
            case "Reboot": case "RestartApplication": Reset(); return 0;
            case "CloseAllOtherSockets": foreach (TcpClient other in Clients.Where(c => c != self).ToList()) other.Close(); return 0;
            case "APIListGet": case "APIExtendedListGet": v.Add(string.Join(";", Known.OrderBy(k => k, StringComparer.Ordinal))); return 0;
            case "ObjectsListGet": v.Add(string.Join(";", groups.Keys.SelectMany(k => new[] { k }.Concat(Positioners(k))))); return 0;
            case "GatheringListGet": case "GatheringExtendedListGet":
                v.Add(string.Join(";", groups.Keys.SelectMany(Positioners).SelectMany(q => new[] { q + ".SetpointPosition", q + ".CurrentPosition" }))); return 0;
            case "GatheringExternalListGet": v.Add(string.Join(";", groups.Keys.SelectMany(Positioners).Select(q => q + ".ExternalLatchPosition"))); return 0;
            case "HardwareInternalListGet": v.Add(string.Join(";", Enumerable.Range(1, Axes).Select(i => i + ":StandInDriver:HEXAPOD." + i))); return 0;
        }
        // Code tables, fixed lists, then the general Set/Get rule.
        Dictionary<int, string> table;
        if (name.EndsWith("StringGet") && Codes.TryGetValue(name.Substring(0, name.Length - 9), out table))
        {
            if (!table.ContainsKey(int.Parse(ins[0], Inv))) return ErrCode;
            v.Add(table[int.Parse(ins[0], Inv)]); return 0;
        }
        if (name.EndsWith("ListGet") && Codes.TryGetValue(name.Substring(0, name.Length - 7), out table))
        {
            v.Add(string.Join(";", table.Select(e => e.Key.ToString(Inv) + ":" + e.Value))); return 0;   // "code:text;..."
        }
        if (Lists.ContainsKey(name.Replace("Extended", ""))) { v.Add(Lists[name.Replace("Extended", "")]); return 0; }
        if (name.EndsWith("Set")) { if (outs.Length > 0) return ErrArgs; Store(name, ins); return 0; }
        if (name.EndsWith("Get"))   // the matching Set's inputs after the Get's own inputs, else a power-up reading
        {
            string[] stored;
            List<string> found = store.TryGetValue(name.Substring(0, name.Length - 3) + "Set|" + string.Join("|", ins), out stored)
                ? stored.Skip(ins.Length).ToList() : PowerUp.ContainsKey(name) ? PowerUp[name].Split(' ').ToList() : null;
            if (found != null && outs.Length == 1 && outs[0] == "char*" && found.Count > 1) found = new List<string> { string.Join(";", found) };
            if (found == null || found.Count < outs.Length) return ErrNotSet;
            v.AddRange(found.Take(outs.Length)); return 0;
        }
        return 0;   // actions with no outputs (GatheringStop, EventWait, EEPROM writes ...)
    }

    // Moves the group named ins[0] to the values from ins[skip] on: home moves start from zero
    // and need a not referenced group, other moves need a ready one. Travel limits are checked.
    static int Move(string[] ins, int skip, bool home, bool relative, double[] offset)
    {
        Group g;
        if (!groups.TryGetValue(ins[0], out g)) return ErrUnknown;
        if (home ? g.Status != NotRef : g.Status != ReadyHome && g.Status != ReadyMove) return ErrState;
        if (ins.Length - skip > Axes) return ErrArgs;
        double[] target = home ? new double[Axes] : (double[])g.Pos.Clone();
        for (int i = 0; i + skip < ins.Length; i++)
            target[i] = (relative ? target[i] : 0) + D(ins[i + skip]) + (offset == null ? 0 : offset[i]);
        for (int i = 0; i < Axes; i++)
        {
            string positioner = ins[0] + "." + (i + 1); string[] limits;
            if (store.TryGetValue("PositionerUserTravelLimitsSet|" + positioner, out limits) && limits.Length >= 3
                && (target[i] < D(limits[1]) || target[i] > D(limits[2]))) { posErrors[positioner] = 1; return ErrLimits; }
        }
        g.Pos = target; g.Status = home ? ReadyHome : ReadyMove; return 0;
    }

    // Keeps a Set's inputs under its name and each of its leading inputs, so that a Get with
    // the same leading inputs (a positioner, or a positioner and a parameter name) finds them.
    static void Store(string name, string[] ins) { for (int k = 0; k < Math.Max(1, ins.Length); k++) store[name + "|" + string.Join("|", ins.Take(k))] = ins; }
    static string Value(string setName, string key)   // the value a two-argument Set kept for key
    {
        string[] s;
        return store.TryGetValue(setName + "|" + key, out s) && s.Length > 1 ? s[1] : null;
    }
    static double[] Origin(string group, string system)
    {
        string[] s;
        return store.TryGetValue("HexapodCoordinateSystemSet|" + group + "|" + system, out s) ? s.Skip(2).Take(Axes).Select(D).ToArray() : new double[Axes];
    }

    // A gathered value: a positioner's position for "G.n.<...>Position", else a GPIO analog value, else 0.
    static string Sample(string type)
    {
        string[] parts = type.Split('.');
        Group g; int axis;
        if (parts.Length >= 3 && groups.TryGetValue(parts[0], out g) && int.TryParse(parts[1], out axis) && axis >= 1 && axis <= Axes && parts[2].EndsWith("Position"))
            return Num(g.Pos[axis - 1]);
        string analog = Value("GPIOAnalogSet", type);
        return analog == null ? "0" : Num(D(analog));
    }

    static IEnumerable<string> Positioners(string group) { return Enumerable.Range(1, Axes).Select(i => group + "." + i); }
    static string GroupOf(string positioner) { int dot = positioner.LastIndexOf('.'); return dot < 0 ? positioner : positioner.Substring(0, dot); }
    static double D(string s) { return double.Parse(s, NumberStyles.Float, Inv); }
    static string Num(double d) { return d.ToString(Inv); }
    static bool IsOutput(string a) { return a.Length > 1 && a.EndsWith("*") && a.TrimEnd('*').All(c => char.IsLetter(c) || c == ' '); }

    // Formats a value for an output argument of the given type; null when it does not fit.
    static string Format(string type, string value)
    {
        double d;
        bool number = double.TryParse(value, NumberStyles.Float, Inv, out d), b;
        if (type.StartsWith("char")) return value;
        if (type.StartsWith("bool")) return bool.TryParse(value, out b) ? (b ? "True" : "False") : number ? (d != 0 ? "True" : "False") : null;
        return !number ? null : type.StartsWith("double") || type.StartsWith("float") ? Num(d) : ((long)Math.Round(d)).ToString(Inv);
    }

    // Splits arguments at top-level commas (commas inside parentheses stay in their argument).
    static List<string> Split(string inner)
    {
        var result = new List<string>();
        int depth = 0, start = 0;
        if (inner.Trim().Length == 0) return result;
        for (int i = 0; i <= inner.Length; i++)
            if (i == inner.Length || (inner[i] == ',' && depth == 0)) { result.Add(inner.Substring(start, i - start).Trim()); start = i + 1; }
            else depth += inner[i] == '(' ? 1 : inner[i] == ')' ? -1 : 0;
        return result;
    }

    static HashSet<string> Expand(string lists)   // "Prefix: a b|..." -> Prefixa, Prefixb, ...
    {
        return new HashSet<string>(lists.Split('|').SelectMany(part => part.Split(':')[1].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
            .Select(n => part.Split(':')[0].Trim() + n)));
    }
}
