/*
 * Shows, in a form, the picture stored in one column of an UltraGrid's active row, and lets the
 * user step through neighbouring rows with Prev/Next buttons. The grid and the column index are
 * kept from the constructor and used by both navigation handlers. Each step moves the grid's own
 * active row, converts that row's cell bytes with Funcoes.ByteArrayToImage and swaps the result
 * into the PictureBox.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using Infragistics.Win.UltraWinGrid;
using System.Drawing;
using System.ComponentModel;
using Infragistics.Win;
using FenraLinLib;

namespace WinJalridorLib
{
    public class WinGridViewImage : Form
    {

        private IContainer components;
        private PictureBox picImagem;
        private Button buttonPrev;
        private Button buttonNext;
        private Button buttonClose;
        private UltraGrid mvgrid;
        /// <summary>
        /// Index of the cell in every row that holds the image bytes; read by the constructor and
        /// by both navigation handlers.
        /// </summary>
        private int ColIndex;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(WinGridViewImage));
            picImagem = new PictureBox();
            buttonPrev = new Button();
            buttonNext = new Button();
            buttonClose = new Button();
            ((ISupportInitialize)picImagem).BeginInit();
            SuspendLayout();
            picImagem.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            picImagem.BackgroundImageLayout = ImageLayout.None;
            picImagem.Location = new Point(0, -1);
            picImagem.Name = "picImagem";
            picImagem.Size = new Size(498, 338);
            picImagem.SizeMode = PictureBoxSizeMode.CenterImage;
            picImagem.TabIndex = 9;
            picImagem.TabStop = false;
            buttonPrev.Anchor = AnchorStyles.Bottom;
            buttonPrev.BackColor = SystemColors.Control;
            buttonPrev.FlatStyle = FlatStyle.Flat;
            buttonPrev.Image = (Image)resources.GetObject("buttonPrev.Image");
            buttonPrev.Location = new Point(189, 344);
            buttonPrev.Name = "buttonPrev";
            buttonPrev.Size = new Size(37, 31);
            buttonPrev.TabIndex = 10;
            buttonPrev.UseVisualStyleBackColor = false;
            buttonPrev.Click += new EventHandler(buttonPrev_Click);
            buttonNext.Anchor = AnchorStyles.Bottom;
            buttonNext.BackColor = SystemColors.Control;
            buttonNext.FlatStyle = FlatStyle.Flat;
            buttonNext.Image = (Image)resources.GetObject("buttonNext.Image");
            buttonNext.Location = new Point(232, 344);
            buttonNext.Name = "buttonNext";
            buttonNext.Size = new Size(37, 31);
            buttonNext.TabIndex = 11;
            buttonNext.UseVisualStyleBackColor = false;
            buttonNext.Click += new EventHandler(buttonNext_Click);
            buttonClose.Anchor = AnchorStyles.Bottom;
            buttonClose.BackColor = SystemColors.Control;
            buttonClose.FlatStyle = FlatStyle.Flat;
            buttonClose.Image = (Image)resources.GetObject("buttonClose.Image");
            buttonClose.Location = new Point(275, 344);
            buttonClose.Name = "buttonClose";
            buttonClose.Size = new Size(35, 31);
            buttonClose.TabIndex = 14;
            buttonClose.UseVisualStyleBackColor = false;
            buttonClose.Click += new EventHandler(buttonClose_Click);
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(498, 381);
            Controls.Add(buttonClose);
            Controls.Add(buttonNext);
            Controls.Add(buttonPrev);
            Controls.Add(picImagem);
            MinimizeBox = false;
            Name = "WinGridViewImage";
            Load += new EventHandler(WinGridViewImage_Load);
            ((ISupportInitialize)picImagem).EndInit();
            ResumeLayout(false);
        }
        /// <summary>
        /// InitializeComponent must run before picImagem.Image is set, because picImagem is created
        /// there; the grid is expected to have an active row.
        /// </summary>
        public WinGridViewImage(UltraGrid grid, int colindex)
        {
            mvgrid = grid;
            ColIndex = colindex;
            InitializeComponent();
            // The cell value is cast straight to Byte[], so the starting row must hold image
            // bytes.
            picImagem.Image = Funcoes.ByteArrayToImage((Byte[])mvgrid.ActiveRow.Cells[colindex].Value);

        }

        private void linkFechar_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void WinGridViewImage_Load(object sender, EventArgs e)
        {

        }

        private void buttonPrev_Click(object sender, EventArgs e)
        {
            int linha = mvgrid.ActiveRow.Index;
            // At the first row (index 0) the click does nothing.
            if (linha > 0)
            {
                linha--;
                // Setting the grid's ActiveRow keeps the grid in step with the row being viewed.
                mvgrid.ActiveRow = mvgrid.Rows[linha];
                UltraGridCell cell = mvgrid.ActiveRow.Cells[ColIndex];
                // A cell whose value has empty text gets no picture, and the previous image is
                // disposed and cleared.
                if (cell.Value.ToString() != "")
                {
                    Image img = Funcoes.ByteArrayToImage((Byte[])cell.Value);
                    // The old image is disposed only after the new one has been built, so a
                    // conversion failure leaves the old picture in place.
                    picImagem.Image?.Dispose();
                    picImagem.Image = img;
                }
                else
                { picImagem.Image?.Dispose(); picImagem.Image = null; }
            }
        }

        private void buttonNext_Click(object sender, EventArgs e)
        {
            // At the last row nothing changes. A cell that cannot be read as an image leaves the
            // picture empty.
            try
            {
                int linha = mvgrid.ActiveRow.Index;
                // With 5 rows the last index is 4, and 4 < 4 is false, so the click stops there.
                if (linha < mvgrid.Rows.Count - 1)
                {
                    linha++;
                    mvgrid.ActiveRow = mvgrid.Rows[linha];
                    UltraGridCell cell = mvgrid.ActiveRow.Cells[ColIndex];
                    if (cell.Value.ToString() != "")
                    {
                        Image img = Funcoes.ByteArrayToImage((Byte[])cell.Value);
                        picImagem.Image?.Dispose();
                        picImagem.Image = img;
                    }
                    else
                    { picImagem.Image?.Dispose(); picImagem.Image = null; }
                }
            }
            catch
            {
                picImagem.Image?.Dispose();
                picImagem.Image = null;
            }
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void buttonZMais_Click(object sender, EventArgs e)
        {
        }
    }
}
