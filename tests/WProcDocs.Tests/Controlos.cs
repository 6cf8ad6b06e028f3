/*
 * Checks four input controls by putting each on a form, typing into its inner TextBox and moving
 * focus away, then reading the value the control exposes. Escreve builds the form only on the
 * first call for a control and reuses it on later calls, so each test types several entries into
 * one control and closes the form at the end.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using CytaZo.GALLETIA;
using WinJalridorLib;
using Xunit;

namespace WProcDocs.Tests
{
    /// <summary>WinData, WinValor, WinHora and WinTextBox as a user types in them.</summary>
    public class Controlos
    {
        /// <summary>Shows c on a form beside another box, types texto in its editor and leaves it.</summary>
        static void Escreve(Control c, string texto)
        {
            // FindForm is null until the first call for this control, so later calls type into the
            // same control without a new form.
            Form f = c.FindForm();
            if (f == null)
            {
                f = new Form();
                f.Controls.Add(c);
                f.Controls.Add(new TextBox { Top = 60, Name = "outro" });
                f.Show();
            }
            TextBox caixa = Dialogos.Todos(c).OfType<TextBox>().First();
            caixa.Focus();
            caixa.Text = texto;
            // Focus moves to the box named "outro" added above; this is the leave step, and the
            // assertions read the value after it.
            f.Controls["outro"].Focus();
            // DoEvents lets the queued focus messages be handled before the caller reads the
            // value.
            Application.DoEvents();
        }

        [Fact]
        public void WinData_AtalhosDeData()
        {
            WinData d = new WinData();
            string hoje = DateTime.Today.ToString("yyyy-MM-dd");
            // Six digits are read as day, month and two-digit year: 15, 03 and 24 give 2024-03-15.
            Escreve(d, "150324");
            Assert.Equal("2024-03-15", d.ConteudoAMD);
            // Offsets count days from today, not from the date shown.
            Escreve(d, "+1");
            Assert.Equal(DateTime.Today.AddDays(1).ToString("yyyy-MM-dd"), d.ConteudoAMD);
            Escreve(d, "-2");
            Assert.Equal(DateTime.Today.AddDays(-2).ToString("yyyy-MM-dd"), d.ConteudoAMD);
            Escreve(d, "--");
            Assert.Equal(hoje, d.ConteudoAMD);
            Escreve(d, "xyz");
            Assert.Equal(hoje, d.ConteudoAMD);
            Escreve(d, "");
            Assert.Equal("", d.ConteudoAMD);
            d.FindForm().Close();
        }

        [Fact]
        public void WinValor_DecimaisELimites()
        {
            WinValor v = new WinValor();
            int avisos = 0;
            v.onValueChanged += s => avisos++;
            v.Set_Decimais_Min_Max_UpDown(2, 0.0, 1000.0, false);
            // The number is formatted with the current culture, so the decimal separator is the
            // one the control reads.
            Escreve(v, (12.5).ToString(CultureInfo.CurrentCulture));
            Assert.Equal(12.5, Convert.ToDouble(v.Valor));
            // 2000 is above the maximum of 1000, so Valor keeps 12.5.
            Escreve(v, "2000");
            Assert.Equal(12.5, Convert.ToDouble(v.Valor));
            Assert.True(avisos > 0);
            v.Set_Decimais_Min_Max_UpDown(0, null, null, false);
            Escreve(v, "7");
            Assert.Equal(7, v.Valor);
            v.FindForm().Close();
        }

        [Fact]
        public void WinHora_TresAlgarismosESegundos()
        {
            WinHora h = new WinHora();
            // Three digits give hours 12 and minutes from the single 3, shown as 12:30.
            Escreve(h, "123");
            Assert.Equal("12:30", h.Hora);
            h.Set_Segundos_Setinhas(true, false);
            Escreve(h, "123456");
            Assert.Equal("12:34:56", h.Hora);
            h.FindForm().Close();
        }

        [Fact]
        public void WinTextBox_TextoDaCaixaInterior()
        {
            WinTextBox t = new WinTextBox();
            t.Text = "Conceição";
            // No form is needed here: setting Text on the wrapper is enough for its single inner
            // TextBox to carry it.
            TextBox interior = t.Controls.OfType<TextBox>().Single();
            Assert.Equal("Conceição", interior.Text);
            Assert.Equal(interior.Size, t.Size);
        }
    }
}
