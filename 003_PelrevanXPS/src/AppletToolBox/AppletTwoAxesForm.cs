/*
 * Shows or hides the two-axis form's Main X, Main Y, Tracking and Diagnostics tabs, and keeps a
 * newest-first list of named positions. Each position maps a 0-based axis index to a coordinate.
 * MemorizedPositionManager caps the list at a maximum, turns it into a semicolon-separated string
 * and back, and moves registered devices to a stored position. Every list change raises Inserted,
 * Deleted, Renamed or Reseted with the index involved, so a bound view can mirror the list entry
 * by entry. Goto only moves axes whose device was first registered through initializeInterface.
 */
using System;
using System.Collections.Generic;

using Pelrevan.XPS.AppletFormInterface;

namespace Pelrevan.XPS.AppletToolBox
{
    public partial class AppletTwoAxesForm : AppletBaseForm
    {
        public const int X = 0;
        public const int Y = 1;

        public AppletTwoAxesForm()
        {
            InitializeComponent();

            // Remove and add at the end  The tabPageAbout
            tabControl.TabPages.Remove(tabPageAbout);
            tabControl.TabPages.Add(tabPageAbout);
        }

        /// <summary>
        /// The index starts at 1, so the optional pages always follow the first tab page, in the
        /// order Main X, Main Y, Tracking, Diagnostics. A page already present is left where it is,
        /// and the index still advances, so repeated calls change nothing. Example: isX false, isY
        /// true, isTracking true inserts Main Y at 1, Tracking at 2 and Diagnostics at 3. Tracking
        /// and Diagnostics both need at least one axis.
        /// </summary>
        public void UpdateTabVisible(bool isX, bool isY, bool isTracking)
        {
            int index = 1;

            if (isX == true)
            {
                if (!tabControl.TabPages.Contains(tabPageMainX))
                    tabControl.TabPages.Insert(index, tabPageMainX);

                index++;
            }
            else
            {
                if (tabControl.TabPages.Contains(tabPageMainX))
                    tabControl.TabPages.Remove(tabPageMainX);
            }

            if (isY == true)
            {
                if (!tabControl.TabPages.Contains(tabPageMainY))
                    tabControl.TabPages.Insert(index, tabPageMainY);

                index++;
            }
            else
            {
                if (tabControl.TabPages.Contains(tabPageMainY))
                    tabControl.TabPages.Remove(tabPageMainY);
            }

            if (((isX == true) || (isY == true)) && (isTracking == true))
            {
                if (!tabControl.TabPages.Contains(tabPageTracking))
                    tabControl.TabPages.Insert(index, tabPageTracking);

                index++;
            }
            else
            {
                if (tabControl.TabPages.Contains(tabPageTracking))
                    tabControl.TabPages.Remove(tabPageTracking);
            }

            if ((isX == true) || (isY == true))
            {
                if (!tabControl.TabPages.Contains(tabPageDiagnostics))
                    tabControl.TabPages.Insert(index, tabPageDiagnostics);

                index++;
            }
            else
            {
                if (tabControl.TabPages.Contains(tabPageDiagnostics))
                    tabControl.TabPages.Remove(tabPageDiagnostics);
            }
        }
    }

    public class MemorizedPositionManager
    {
        #region Members

        const string STR_FORMAT_DOUBLE = "F4";
        const int DEFAULT_MAX_MEMORIZE_POSITION = 5;
        const int DEFAULT_MAX_AXES = 2;

        List<MemorizePosition> memorizePositions = new List<MemorizePosition>();
        /// <summary>
        /// Counts positions added since the last reset and is used only to number default names.
        /// Remove and eviction never lower it, so names keep rising after deletions.
        /// </summary>
        int currentMemorizePositionsIndex = 0;
        int maxMemorizePosition = DEFAULT_MAX_MEMORIZE_POSITION;
        int maxAxes = DEFAULT_MAX_AXES;

        #endregion

        public event RenamedHandler Renamed;
        public event InsertedHandler Inserted;
        public event DeletedHandler Deleted;
        public event ChangedHandler Reseted;
        public event ChangedHandler Changed;

        public string ConfigurationString
        {
            get
            {
                // Each position takes maxAxes + 1 fields: its name, then one coordinate per axis.
                // With two axes, two positions give six fields, for example "Position
                // #2;1.5;2;Position #1;0;3". An empty list yields an empty string.
                string[] positionArray = new string[memorizePositions.Count * (maxAxes + 1)];

                for (int i = 0; i < memorizePositions.Count; i++)
                {
                    positionArray[i * (maxAxes + 1)] = memorizePositions[i].Name;
                    for (int j = 1; j < maxAxes + 1; j++)
                    {
                        // An axis missing from a position leaves its slot null, which Join writes
                        // as an empty field; the setter leaves that axis out again.
                        if (memorizePositions[i].Positions.ContainsKey(j - 1))
                            positionArray[(i * (maxAxes + 1) + j)] = memorizePositions[i].Positions[j - 1].ToString();
                    }
                }

                return String.Join(";", positionArray);
            }
            set
            {
                memorizePositions.Clear();

                if (Reseted != null)
                    Reseted();

                currentMemorizePositionsIndex = 0;

                string[] allPositions = value.Split(';');

                if (allPositions.Length > 0)
                {
                    // An empty string splits into one field, so it loads nothing. Any field count
                    // that is not a whole number of records also leaves the list empty after
                    // Reseted has fired.
                    if (allPositions.Length % (maxAxes + 1) == 0)
                    {

                        // Records are read from last to first, and each is inserted at 0. The
                        // final order therefore matches the string, and Inserted always reports
                        // index 0. With six fields and two axes, i is 3 and then 0.
                        for (int i = (allPositions.Length - (1 + maxAxes)); i > -1; i -= (1 + maxAxes))
                        {
                            MemorizePosition memorizePosition = new MemorizePosition(maxAxes);
                            memorizePosition.Name = allPositions[i];
                            memorizePosition.Positions = new Dictionary<int, double>();
                            for (int j = 1; j < maxAxes + 1; j++)
                            {
                                // An empty field is an axis the position does not hold. A blank
                                // (white space) or non-numeric coordinate makes double.Parse
                                // throw, after Reseted has fired and earlier entries have been
                                // inserted, so the list is left partly restored.
                                if (allPositions[i + j] != string.Empty)
                                    memorizePosition.Positions.Add((j - 1), double.Parse(allPositions[i + j]));
                            }

                            memorizePositions.Insert(0, memorizePosition);
                            // Once loading ends, the counter equals the number of loaded
                            // positions, so the next AddPosition name continues from there. The
                            // setter never raises Changed and does not apply maxMemorizePosition.
                            currentMemorizePositionsIndex++;

                            if (Inserted != null)
                                Inserted(0, memorizePosition);
                        }
                    }
                }
            }
        }

        public int MaxMemorizePosition
        {
            get
            {
                return maxMemorizePosition;
            }
            set
            {
                maxMemorizePosition = value;
            }
        }

        IMoveableDeviceInterface[] m_Device = null;

        /// <summary>
        /// nbAxes fixes both the number of device slots and the field width of the configuration
        /// string, so it must match the width used when a string was saved.
        /// </summary>
        public MemorizedPositionManager(int nbAxes)
        {
            maxAxes = nbAxes;
            m_Device = new IMoveableDeviceInterface[maxAxes];
        }

        /// <summary>
        /// An index at or past the axis count is ignored; the slot keeps its previous device.
        /// </summary>
        public void initializeInterface(int index, IMoveableDeviceInterface dev)
        {
            if (index < maxAxes)
                m_Device[index] = dev;
        }

        /// <summary>
        /// Add new position
        /// </summary>
        /// <param name="positions"></param>
        /// <returns></returns>
        public MemorizePosition AddPosition(Dictionary<int, double> positions)
        {
            // Create new memorized position
            MemorizePosition newMemorizePosition = new MemorizePosition(maxAxes);
            // The name is built before the counter rises: with the counter at 0, the first entry
            // is "Position #1".
            newMemorizePosition.Name = string.Format("Position #{0}", (currentMemorizePositionsIndex + 1));
            // The caller's dictionary is kept by reference, so later edits to it reach this entry,
            // except PointStr once it is cached.
            newMemorizePosition.Positions = positions;

            // At capacity the last, oldest entries are evicted before the new one goes on top, so
            // a list already larger than a lowered maximum is trimmed to it.
            while (memorizePositions.Count >= maxMemorizePosition)
            {
                // Each Deleted call gives the index of the entry as it was before removal, and all
                // of these are raised before the new entry's Inserted.
                int index = memorizePositions.Count - 1;
                memorizePositions.RemoveAt(index);
                if (Deleted != null)
                    Deleted(index);
            }

            memorizePositions.Insert(0, newMemorizePosition);
            currentMemorizePositionsIndex++;
            if (Inserted != null)
                Inserted(0, newMemorizePosition);

            // signal that positions has been updated
            if (Changed != null)
                Changed();

            return newMemorizePosition;
        }

        public void Rename(int index, string newName)
        {
            memorizePositions[index].Name = newName;

            if (Renamed != null)
                Renamed(index, newName);

            if (Changed != null)
                Changed();
        }

        /// <summary>
        /// Moves are issued one axis at a time, in dictionary order. An axis with no registered
        /// device, or with an index past the axis count, is skipped without notice.
        /// </summary>
        public void Goto(int index)
        {
            foreach (int axisIndex in memorizePositions[index].Positions.Keys)
            {
                if ((axisIndex < maxAxes) && (m_Device[axisIndex] != null))
                    m_Device[axisIndex].MoveAbsolute(memorizePositions[index].Positions[axisIndex]);
            }
        }

        /// <summary>
        /// The item is removed before it is reinserted, so newIndex counts positions in the
        /// shortened list. Example: moving 0 to 2 in [A, B, C] gives [B, C, A]. Raising Deleted and
        /// then Inserted keeps a mirroring view in step.
        /// </summary>
        public void Move(int currentIndex, int newIndex)
        {
            MemorizePosition oldposition = memorizePositions[currentIndex];
            memorizePositions.RemoveAt(currentIndex);
            if (Deleted != null)
                Deleted(currentIndex);

            memorizePositions.Insert(newIndex, oldposition);
            if (Inserted != null)
                Inserted(newIndex, oldposition);

            if (Changed != null)
                Changed();
        }

        /// <summary>
        /// An out-of-range index makes List.RemoveAt throw before any event is raised.
        /// </summary>
        public void Remove(int index)
        {
            memorizePositions.RemoveAt(index);
            if (Deleted != null)
                Deleted(index);

            if (Changed != null)
                Changed();
        }

        #region Delegates

        public delegate void RenamedHandler(int index, string name);
        public delegate void DeletedHandler(int index);
        public delegate void ChangedHandler();
        public delegate void InsertedHandler(int index, MemorizePosition newMemorizePosition);

        #endregion

        #region Nested classes

        public class MemorizePosition
        {
            string pointStr = String.Empty;
            int maxAxes = DEFAULT_MAX_AXES;

            public string Name;
            public Dictionary<int, double> Positions;

            public MemorizePosition(int nbAxes)
            {
                maxAxes = nbAxes;
            }

            /// <summary>
            /// The text is computed once and cached, so later changes to Positions or its values do
            /// not show here. An axis with no value leaves an empty slot. Example: {0: 1.5, 1: -2}
            /// gives "1.5000 - -2.0000" with four decimals in the current culture.
            /// </summary>
            public string PointStr
            {
                get
                {
                    if (string.IsNullOrEmpty(pointStr))
                    {
                        string[] valArray = new string[maxAxes];
                        foreach (int key in Positions.Keys)
                        {
                            if (key < maxAxes)
                                valArray[key] = Positions[key].ToString(STR_FORMAT_DOUBLE);
                        }
                        pointStr = String.Join(" - ", valArray);
                    }

                    return pointStr;
                }
            }

            /// <summary>
            /// List controls that display items through ToString show the position's name.
            /// </summary>
            public override string ToString()
            {
                return Name;
            }
        }

        #endregion
    }
}
