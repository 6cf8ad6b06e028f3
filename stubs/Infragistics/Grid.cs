// Stand-in for Infragistics NetAdvantage for Windows Forms, UltraWinGrid: UltraGrid as a
// DataGridView (View) with the row/cell wrappers that this repo's callers use. Written from
// its callers (WinGridViewImage, WinGrid).
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    public class UltraGridCell
    {
        private readonly DataGridViewCell celula;
        internal UltraGridCell(DataGridViewCell celula) { this.celula = celula; }
        public object Value { get { return celula.Value; } set { celula.Value = value; } }
    }

    public class CellsCollection
    {
        private readonly DataGridViewRow linha;
        internal CellsCollection(DataGridViewRow linha) { this.linha = linha; }
        public UltraGridCell this[int i] { get { return new UltraGridCell(linha.Cells[i]); } }
        public UltraGridCell this[string key] { get { return new UltraGridCell(linha.Cells[key]); } }
    }

    public class UltraGridRow
    {
        internal readonly DataGridViewRow Linha;
        internal UltraGridRow(DataGridViewRow linha) { Linha = linha; }
        public int Index { get { return Linha.Index; } }
        public CellsCollection Cells { get { return new CellsCollection(Linha); } }
    }

    public class RowsCollection
    {
        private readonly DataGridView grelha;
        internal RowsCollection(DataGridView grelha) { this.grelha = grelha; }
        public int Count { get { return grelha.Rows.Count; } }
        /// <summary>Throws ArgumentOutOfRangeException when i is not a row.</summary>
        public UltraGridRow this[int i] { get { return new UltraGridRow(grelha.Rows[i]); } }
    }

    /// <summary>The grid: View is the DataGridView it shows (Dock Fill, no new-row line).</summary>
    public class UltraGrid : UserControl
    {
        public UltraGrid()
        {
            View = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false };
            Controls.Add(View);
            Rows = new RowsCollection(View);
        }

        public DataGridView View { get; }
        public RowsCollection Rows { get; }

        /// <summary>The current row, null when none; setting it makes that row current and selected.</summary>
        public UltraGridRow ActiveRow
        {
            get { return View.CurrentRow == null ? null : new UltraGridRow(View.CurrentRow); }
            set
            {
                DataGridViewRow r = value.Linha;
                foreach (DataGridViewCell c in r.Cells)
                {
                    if (c.Visible)
                    {
                        View.CurrentCell = c;
                        break;
                    }
                }
                View.ClearSelection();
                r.Selected = true;
            }
        }
    }
}
