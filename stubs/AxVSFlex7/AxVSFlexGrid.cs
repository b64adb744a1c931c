// Stand-in for the VSFlexGrid 7 ActiveX control, which cannot be had here: only the columns, with
// their header text (row 0) and width, that Pub_Class's grid functions use.
using System.Collections.Generic;

namespace AxVSFlex7
{
    public class AxVSFlexGrid
    {
        private readonly List<int> mvarWidth = new List<int>();
        private readonly List<string> mvarHeader = new List<string>();

        public int Cols
        {
            get { return mvarWidth.Count; }
            set
            {
                while (mvarWidth.Count < value) { mvarWidth.Add(100); mvarHeader.Add(""); }
                if (mvarWidth.Count > value) { mvarWidth.RemoveRange(value, mvarWidth.Count - value); mvarHeader.RemoveRange(value, mvarHeader.Count - value); }
            }
        }

        public int get_ColWidth(int col) { return mvarWidth[col]; }
        public void set_ColWidth(int col, int width) { mvarWidth[col] = width; }

        // Only the header row is kept.
        public string get_TextMatrix(int row, int col) { return row == 0 ? mvarHeader[col] : ""; }
        public void set_TextMatrix(int row, int col, string text) { if (row == 0) mvarHeader[col] = text; }
    }
}
