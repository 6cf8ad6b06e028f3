/*
 * Creates, edits or displays one Processos record and its household rows in the Agregado table,
 * with the mode string passed to the constructor choosing which. On Load, modes "A" and "V" read
 * the row by numregisto, fill the fields, rerun each code field's lookup and fill gridAgregado
 * with the rows whose processo equals the record's id; mode "N" fills default codes and a fresh
 * GUID instead. Household rows are added, changed or removed only in the grid, through a child
 * dialog, until Gravar is pressed. Gravar then works in one transaction: it inserts or updates the
 * Processos row, keeps one requerente row with grauparentesco "0000", deletes every other
 * household row of the process and reinserts them from the grid.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
namespace WProcDocs
{
    /// <summary>
    /// The caller learns the outcome through DialogResult: OK is set only after the save
    /// transaction commits, and Cancel is set by the cancel button.
    /// </summary>
    public class formProcessosIns : System.Windows.Forms.Form
    {
    	/// <summary>
    	/// Required designer variable.
    	/// </summary>
        private System.ComponentModel.IContainer components;
    	private System.Windows.Forms.Button butCancelar;
    	private System.Windows.Forms.Button butGravar;
    	private System.Windows.Forms.TextBox txtNome;
    	private System.Windows.Forms.Label label2;
    	private Infragistics.Win.UltraWinToolTip.UltraToolTipManager ultraToolTipManager1;
    	private System.Windows.Forms.Label label5;
    	/// <summary>
    	/// Each lookup code field is a trio: a TextBox for the code, a bordered Label beside it,
    	/// and a search button, and the TextBox and Label are passed together to the matching
    	/// Pesquisas call. The same trio repeats for Situação, Localização, Freguesia, Código
    	/// Postal and Capa.
    	/// </summary>
    	private System.Windows.Forms.Label labelClassifica;
    	private System.Windows.Forms.TextBox txtClassifica;
    	private System.Windows.Forms.Button butClassifica;
    	private System.Windows.Forms.Label label6;
    	private System.Windows.Forms.Label labelLocalizacao;
    	private System.Windows.Forms.TextBox txtLocalizacao;
    	private System.Windows.Forms.Button butLocalizacao;
    	private System.Windows.Forms.Label label4;
    	private System.Windows.Forms.Label labelSituacao;
    	private System.Windows.Forms.TextBox txtSituacao;
    	private System.Windows.Forms.Button butSituacao;
    	/// <summary>
    	/// The WinData date fields are read and written here only through ConteudoAMD strings,
    	/// which the save sends to SQL as VarChar(10) values.
    	/// </summary>
    	private WinJalridorLib.WinData edatDataCriacao;
    	private System.Windows.Forms.Label label11;
    	private WinJalridorLib.WinData edatDataJunta;
    	private WinJalridorLib.WinData edatDataCamara;
    	private System.Windows.Forms.Label label10;
    	private System.Windows.Forms.Label label9;
    	private System.Windows.Forms.TextBox txtMorada2;
    	private System.Windows.Forms.TextBox txtMorada1;
    	private System.Windows.Forms.Label label12;
    	private Infragistics.Win.UltraWinTabControl.UltraTabControl ultraTabControl1;
    	private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
    	private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
    	private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
    	private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl3;
    	private System.Windows.Forms.TextBox txtObservacoes;
    	/// <summary>
    	/// Holds the household rows in memory while the dialog is open; its columns and data source
    	/// are set in the constructor, and Gravar writes the grid's whole content back to Agregado.
    	/// </summary>
    	private WinJalridorLib.WinGrid gridAgregado;
    	private WinJalridorLib.WinGrid gridDocumentos;
    	/// <summary>
    	/// Hidden and disabled; it holds the process id string, loaded from the row or generated as
    	/// a GUID, which links Agregado.processo to the process.
    	/// </summary>
    	private System.Windows.Forms.TextBox txtID;
    	private System.Windows.Forms.Button butAdicionarAgregado;
    	private System.Windows.Forms.Label label8;
    	private System.Windows.Forms.Label labelFreguesia;
    	private System.Windows.Forms.TextBox txtFreguesia;
    	private System.Windows.Forms.Button butFreguesia;
    	private System.Windows.Forms.Label label7;
    	private System.Windows.Forms.Label labelCodigoPostal;
    	private System.Windows.Forms.TextBox txtCodigoPostal;
    	private System.Windows.Forms.Button butCodigoPostal;
    	private System.Windows.Forms.Button butEliminarAgregado;
    	private System.Windows.Forms.Button butAlterarAgredado;
    	private WinJalridorLib.WinData edatDataLimite;
    	private System.Windows.Forms.Label label1;
    	private System.Windows.Forms.Label label3;
    	private System.Windows.Forms.Label labelCapa;
    	private System.Windows.Forms.TextBox txtCapa;
    	private System.Windows.Forms.Button butCapa;

    	/// <summary>
    	/// Clean up any resources being used.
    	/// </summary>
    	protected override void Dispose( bool disposing )
    	{
    		// Only a disposing call releases the component container; both paths still reach the
    		// base form's Dispose.
    		if( disposing )
    		{
    			if(components != null)
    			{
    				components.Dispose();
    			}
    		}
    		base.Dispose( disposing );
    	}
    	

    	#region Windows Form Designer generated code

    	
    	/// <summary>
    	/// Designer layout and event wiring. The tab control gets two tabs, Agregado at index 0 and
    	/// Observações at index 1, which the SelectedTabChanged handler relies on. KeyPreview lets
    	/// the form's KeyPress handler see keys typed in any child control. ControlBox is off, so
    	/// the dialog ends only through the Gravar and Cancelar handlers. Every code TextBox has a
    	/// Validating handler that reruns its lookup, and all TextBoxes except txtCapa select their
    	/// text on Enter.
    	/// </summary>
    	private void InitializeComponent()
    	{
    		this.components = new System.ComponentModel.Container();
    		Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo1 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("", Infragistics.Win.ToolTipImage.Default, null, Infragistics.Win.DefaultableBoolean.Default);
    		Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo2 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("", Infragistics.Win.ToolTipImage.Default, null, Infragistics.Win.DefaultableBoolean.Default);
    		Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo3 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("", Infragistics.Win.ToolTipImage.Default, null, Infragistics.Win.DefaultableBoolean.Default);
    		Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo4 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("", Infragistics.Win.ToolTipImage.Default, null, Infragistics.Win.DefaultableBoolean.Default);
    		Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo5 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("", Infragistics.Win.ToolTipImage.Default, null, Infragistics.Win.DefaultableBoolean.Default);
    		Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo10 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("", Infragistics.Win.ToolTipImage.Default, null, Infragistics.Win.DefaultableBoolean.Default);
    		Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo11 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("", Infragistics.Win.ToolTipImage.Default, null, Infragistics.Win.DefaultableBoolean.Default);
    		Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo12 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("", Infragistics.Win.ToolTipImage.Default, null, Infragistics.Win.DefaultableBoolean.Default);
    		Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo13 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("", Infragistics.Win.ToolTipImage.Default, null, Infragistics.Win.DefaultableBoolean.Default);
    		Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo14 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("", Infragistics.Win.ToolTipImage.Default, null, Infragistics.Win.DefaultableBoolean.Default);
    		Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo15 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("", Infragistics.Win.ToolTipImage.Default, null, Infragistics.Win.DefaultableBoolean.Default);
    		Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
    		Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
    		Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
    		Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
    		Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
    		Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
    		this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
    		this.butEliminarAgregado = new System.Windows.Forms.Button();
    		this.butAlterarAgredado = new System.Windows.Forms.Button();
    		this.butAdicionarAgregado = new System.Windows.Forms.Button();
    		this.ultraTabPageControl3 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
    		this.txtObservacoes = new System.Windows.Forms.TextBox();
    		this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
    		this.txtNome = new System.Windows.Forms.TextBox();
    		this.label2 = new System.Windows.Forms.Label();
    		this.ultraToolTipManager1 = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
    		this.butCancelar = new System.Windows.Forms.Button();
    		this.butGravar = new System.Windows.Forms.Button();
    		this.butFreguesia = new System.Windows.Forms.Button();
    		this.butCodigoPostal = new System.Windows.Forms.Button();
    		this.butLocalizacao = new System.Windows.Forms.Button();
    		this.butSituacao = new System.Windows.Forms.Button();
    		this.butClassifica = new System.Windows.Forms.Button();
    		this.butCapa = new System.Windows.Forms.Button();
    		this.label5 = new System.Windows.Forms.Label();
    		this.labelClassifica = new System.Windows.Forms.Label();
    		this.txtClassifica = new System.Windows.Forms.TextBox();
    		this.label4 = new System.Windows.Forms.Label();
    		this.labelSituacao = new System.Windows.Forms.Label();
    		this.txtSituacao = new System.Windows.Forms.TextBox();
    		this.label6 = new System.Windows.Forms.Label();
    		this.labelLocalizacao = new System.Windows.Forms.Label();
    		this.txtLocalizacao = new System.Windows.Forms.TextBox();
    		this.label9 = new System.Windows.Forms.Label();
    		this.label10 = new System.Windows.Forms.Label();
    		this.label11 = new System.Windows.Forms.Label();
    		this.txtMorada1 = new System.Windows.Forms.TextBox();
    		this.label12 = new System.Windows.Forms.Label();
    		this.txtMorada2 = new System.Windows.Forms.TextBox();
    		this.ultraTabControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
    		this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
    		this.txtID = new System.Windows.Forms.TextBox();
    		this.label8 = new System.Windows.Forms.Label();
    		this.labelFreguesia = new System.Windows.Forms.Label();
    		this.txtFreguesia = new System.Windows.Forms.TextBox();
    		this.label7 = new System.Windows.Forms.Label();
    		this.labelCodigoPostal = new System.Windows.Forms.Label();
    		this.txtCodigoPostal = new System.Windows.Forms.TextBox();
    		this.label1 = new System.Windows.Forms.Label();
    		this.label3 = new System.Windows.Forms.Label();
    		this.labelCapa = new System.Windows.Forms.Label();
    		this.txtCapa = new System.Windows.Forms.TextBox();
    		this.edatDataLimite = new WinJalridorLib.WinData();
    		this.gridAgregado = new WinJalridorLib.WinGrid();
    		this.edatDataCriacao = new WinJalridorLib.WinData();
    		this.edatDataJunta = new WinJalridorLib.WinData();
    		this.edatDataCamara = new WinJalridorLib.WinData();
    		this.gridDocumentos = new WinJalridorLib.WinGrid();
    		this.ultraTabPageControl1.SuspendLayout();
    		this.ultraTabPageControl3.SuspendLayout();
    		this.ultraTabPageControl2.SuspendLayout();
    		((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).BeginInit();
    		this.ultraTabControl1.SuspendLayout();
    		this.SuspendLayout();
    		//
    		// ultraTabPageControl1
    		//
    		this.ultraTabPageControl1.Controls.Add(this.butEliminarAgregado);
    		this.ultraTabPageControl1.Controls.Add(this.butAlterarAgredado);
    		this.ultraTabPageControl1.Controls.Add(this.butAdicionarAgregado);
    		this.ultraTabPageControl1.Controls.Add(this.gridAgregado);
    		this.ultraTabPageControl1.Location = new System.Drawing.Point(1, 22);
    		this.ultraTabPageControl1.Name = "ultraTabPageControl1";
    		this.ultraTabPageControl1.Size = new System.Drawing.Size(764, 223);
    		//
    		// butEliminarAgregado
    		//
    		this.butEliminarAgregado.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
    		this.butEliminarAgregado.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
    		this.butEliminarAgregado.Image = global::WProcDocs.Properties.Resources.eliminar16;
    		this.butEliminarAgregado.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
    		this.butEliminarAgregado.Location = new System.Drawing.Point(291, 191);
    		this.butEliminarAgregado.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
    		this.butEliminarAgregado.Name = "butEliminarAgregado";
    		this.butEliminarAgregado.Size = new System.Drawing.Size(138, 26);
    		this.butEliminarAgregado.TabIndex = 3;
    		this.butEliminarAgregado.Text = "&Eliminar";
    		ultraToolTipInfo1.ToolTipTextFormatted = "Eliminar os registos de agregados seleccionados na lista";
    		this.ultraToolTipManager1.SetUltraToolTip(this.butEliminarAgregado, ultraToolTipInfo1);
    		this.butEliminarAgregado.UseVisualStyleBackColor = true;
    		this.butEliminarAgregado.Click += new System.EventHandler(this.butEliminarAgregado_Click);
    		//
    		// butAlterarAgredado
    		//
    		this.butAlterarAgredado.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
    		this.butAlterarAgredado.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
    		this.butAlterarAgredado.Image = global::WProcDocs.Properties.Resources.alterar16;
    		this.butAlterarAgredado.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
    		this.butAlterarAgredado.Location = new System.Drawing.Point(147, 191);
    		this.butAlterarAgredado.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
    		this.butAlterarAgredado.Name = "butAlterarAgredado";
    		this.butAlterarAgredado.Size = new System.Drawing.Size(138, 26);
    		this.butAlterarAgredado.TabIndex = 2;
    		this.butAlterarAgredado.Text = "A&lterar";
    		ultraToolTipInfo2.ToolTipTextFormatted = "Alterar informação do agregado seleccionado na lista";
    		this.ultraToolTipManager1.SetUltraToolTip(this.butAlterarAgredado, ultraToolTipInfo2);
    		this.butAlterarAgredado.UseVisualStyleBackColor = true;
    		this.butAlterarAgredado.Click += new System.EventHandler(this.butAlterarAgredado_Click);
    		//
    		// butAdicionarAgregado
    		//
    		this.butAdicionarAgregado.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
    		this.butAdicionarAgregado.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
    		this.butAdicionarAgregado.Image = global::WProcDocs.Properties.Resources.novo16;
    		this.butAdicionarAgregado.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
    		this.butAdicionarAgregado.Location = new System.Drawing.Point(3, 191);
    		this.butAdicionarAgregado.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
    		this.butAdicionarAgregado.Name = "butAdicionarAgregado";
    		this.butAdicionarAgregado.Size = new System.Drawing.Size(138, 26);
    		this.butAdicionarAgregado.TabIndex = 1;
    		this.butAdicionarAgregado.Text = "&Adicionar";
    		ultraToolTipInfo3.ToolTipTextFormatted = "Adicionar agregados ao processo";
    		this.ultraToolTipManager1.SetUltraToolTip(this.butAdicionarAgregado, ultraToolTipInfo3);
    		this.butAdicionarAgregado.UseVisualStyleBackColor = true;
    		this.butAdicionarAgregado.Click += new System.EventHandler(this.butAdicionarAgregado_Click);
    		//
    		// ultraTabPageControl3
    		//
    		this.ultraTabPageControl3.Controls.Add(this.txtObservacoes);
    		this.ultraTabPageControl3.Location = new System.Drawing.Point(-10000, -10000);
    		this.ultraTabPageControl3.Name = "ultraTabPageControl3";
    		this.ultraTabPageControl3.Size = new System.Drawing.Size(764, 223);
    		//
    		// txtObservacoes
    		//
    		this.txtObservacoes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
    					| System.Windows.Forms.AnchorStyles.Right));
    		this.txtObservacoes.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
    		this.txtObservacoes.Location = new System.Drawing.Point(4, 3);
    		this.txtObservacoes.MaxLength = 0;
    		this.txtObservacoes.Multiline = true;
    		this.txtObservacoes.Name = "txtObservacoes";
    		this.txtObservacoes.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
    		this.txtObservacoes.Size = new System.Drawing.Size(757, 245);
    		this.txtObservacoes.TabIndex = 0;
    		//
    		// ultraTabPageControl2
    		//
    		this.ultraTabPageControl2.Controls.Add(this.gridDocumentos);
    		this.ultraTabPageControl2.Location = new System.Drawing.Point(-10000, -10000);
    		this.ultraTabPageControl2.Name = "ultraTabPageControl2";
    		this.ultraTabPageControl2.Size = new System.Drawing.Size(762, 298);
    		//
    		// txtNome
    		//
    		this.txtNome.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
    					| System.Windows.Forms.AnchorStyles.Right));
    		this.txtNome.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
    		this.txtNome.Location = new System.Drawing.Point(105, 87);
    		this.txtNome.MaxLength = 80;
    		this.txtNome.Name = "txtNome";
    		this.txtNome.Size = new System.Drawing.Size(667, 24);
    		this.txtNome.TabIndex = 19;
    		this.txtNome.Enter += new System.EventHandler(this.txt_Enter);
    		//
    		// label2
    		//
    		this.label2.AutoSize = true;
    		this.label2.Location = new System.Drawing.Point(3, 89);
    		this.label2.Name = "label2";
    		this.label2.Size = new System.Drawing.Size(100, 17);
    		this.label2.TabIndex = 12;
    		this.label2.Text = "Requerente :";
    		//
    		// ultraToolTipManager1
    		//
    		this.ultraToolTipManager1.ContainingControl = this;
    		//
    		// butCancelar
    		//
    		this.butCancelar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
    		this.butCancelar.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
    		this.butCancelar.Image = global::WProcDocs.Properties.Resources.Cancelar;
    		this.butCancelar.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
    		this.butCancelar.Location = new System.Drawing.Point(670, 502);
    		this.butCancelar.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
    		this.butCancelar.Name = "butCancelar";
    		this.butCancelar.Size = new System.Drawing.Size(99, 57);
    		this.butCancelar.TabIndex = 40;
    		this.butCancelar.Text = "&Cancelar";
    		this.butCancelar.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
    		ultraToolTipInfo4.ToolTipTextFormatted = "Cancelar operação";
    		this.ultraToolTipManager1.SetUltraToolTip(this.butCancelar, ultraToolTipInfo4);
    		this.butCancelar.UseVisualStyleBackColor = true;
    		this.butCancelar.Click += new System.EventHandler(this.butCancelar_Click);
    		//
    		// butGravar
    		//
    		this.butGravar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
    		this.butGravar.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
    		this.butGravar.Image = global::WProcDocs.Properties.Resources.Gravar;
    		this.butGravar.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
    		this.butGravar.Location = new System.Drawing.Point(565, 502);
    		this.butGravar.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
    		this.butGravar.Name = "butGravar";
    		this.butGravar.Size = new System.Drawing.Size(99, 57);
    		this.butGravar.TabIndex = 39;
    		this.butGravar.Text = "&Gravar";
    		this.butGravar.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
    		ultraToolTipInfo5.ToolTipTextFormatted = "Registar informação na base de dados";
    		this.ultraToolTipManager1.SetUltraToolTip(this.butGravar, ultraToolTipInfo5);
    		this.butGravar.UseVisualStyleBackColor = true;
    		this.butGravar.Click += new System.EventHandler(this.butGravar_Click);
    		//
    		// butFreguesia
    		//
    		this.butFreguesia.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
    		this.butFreguesia.Image = global::WProcDocs.Properties.Resources.procuratab161;
    		this.butFreguesia.Location = new System.Drawing.Point(177, 191);
    		this.butFreguesia.Name = "butFreguesia";
    		this.butFreguesia.Size = new System.Drawing.Size(40, 24);
    		this.butFreguesia.TabIndex = 28;
    		this.butFreguesia.TabStop = false;
    		ultraToolTipInfo10.ToolTipTextFormatted = "Pesquisar tabela para seleccionar o registo correspondente";
    		this.ultraToolTipManager1.SetUltraToolTip(this.butFreguesia, ultraToolTipInfo10);
    		this.butFreguesia.UseVisualStyleBackColor = true;
    		this.butFreguesia.Click += new System.EventHandler(this.butFreguesia_Click);
    		//
    		// butCodigoPostal
    		//
    		this.butCodigoPostal.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
    		this.butCodigoPostal.Image = global::WProcDocs.Properties.Resources.procuratab161;
    		this.butCodigoPostal.Location = new System.Drawing.Point(177, 165);
    		this.butCodigoPostal.Name = "butCodigoPostal";
    		this.butCodigoPostal.Size = new System.Drawing.Size(40, 24);
    		this.butCodigoPostal.TabIndex = 24;
    		this.butCodigoPostal.TabStop = false;
    		ultraToolTipInfo11.ToolTipTextFormatted = "Pesquisar tabela para seleccionar o registo correspondente";
    		this.ultraToolTipManager1.SetUltraToolTip(this.butCodigoPostal, ultraToolTipInfo11);
    		this.butCodigoPostal.UseVisualStyleBackColor = true;
    		this.butCodigoPostal.Click += new System.EventHandler(this.butCodigoPostal_Click);
    		//
    		// butLocalizacao
    		//
    		this.butLocalizacao.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
    		this.butLocalizacao.Image = global::WProcDocs.Properties.Resources.procuratab161;
    		this.butLocalizacao.Location = new System.Drawing.Point(177, 61);
    		this.butLocalizacao.Name = "butLocalizacao";
    		this.butLocalizacao.Size = new System.Drawing.Size(40, 24);
    		this.butLocalizacao.TabIndex = 10;
    		this.butLocalizacao.TabStop = false;
    		ultraToolTipInfo12.ToolTipTextFormatted = "Pesquisar tabela para seleccionar o registo correspondente";
    		this.ultraToolTipManager1.SetUltraToolTip(this.butLocalizacao, ultraToolTipInfo12);
    		this.butLocalizacao.UseVisualStyleBackColor = true;
    		this.butLocalizacao.Click += new System.EventHandler(this.butLocalizacao_Click);
    		//
    		// butSituacao
    		//
    		this.butSituacao.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
    		this.butSituacao.Image = global::WProcDocs.Properties.Resources.procuratab161;
    		this.butSituacao.Location = new System.Drawing.Point(177, 35);
    		this.butSituacao.Name = "butSituacao";
    		this.butSituacao.Size = new System.Drawing.Size(40, 24);
    		this.butSituacao.TabIndex = 6;
    		this.butSituacao.TabStop = false;
    		ultraToolTipInfo13.ToolTipTextFormatted = "Pesquisar tabela para seleccionar o registo correspondente";
    		this.ultraToolTipManager1.SetUltraToolTip(this.butSituacao, ultraToolTipInfo13);
    		this.butSituacao.UseVisualStyleBackColor = true;
    		this.butSituacao.Click += new System.EventHandler(this.butSituacao_Click);
    		//
    		// butClassifica
    		//
    		this.butClassifica.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
    		this.butClassifica.Image = global::WProcDocs.Properties.Resources.procuratab161;
    		this.butClassifica.Location = new System.Drawing.Point(177, 9);
    		this.butClassifica.Name = "butClassifica";
    		this.butClassifica.Size = new System.Drawing.Size(40, 24);
    		this.butClassifica.TabIndex = 2;
    		this.butClassifica.TabStop = false;
    		ultraToolTipInfo14.ToolTipTextFormatted = "Pesquisar tabela para seleccionar o registo correspondente";
    		this.ultraToolTipManager1.SetUltraToolTip(this.butClassifica, ultraToolTipInfo14);
    		this.butClassifica.UseVisualStyleBackColor = true;
    		this.butClassifica.Click += new System.EventHandler(this.butClassifica_Click);
    		//
    		// butCapa
    		//
    		this.butCapa.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
    		this.butCapa.Image = global::WProcDocs.Properties.Resources.procuratab161;
    		this.butCapa.Location = new System.Drawing.Point(177, 217);
    		this.butCapa.Name = "butCapa";
    		this.butCapa.Size = new System.Drawing.Size(40, 24);
    		this.butCapa.TabIndex = 34;
    		this.butCapa.TabStop = false;
    		ultraToolTipInfo15.ToolTipTextFormatted = "Pesquisar tabela para seleccionar o registo correspondente";
    		this.ultraToolTipManager1.SetUltraToolTip(this.butCapa, ultraToolTipInfo15);
    		this.butCapa.UseVisualStyleBackColor = true;
    		this.butCapa.Click += new System.EventHandler(this.butCapa_Click);
    		//
    		// label5
    		//
    		this.label5.AutoSize = true;
    		this.label5.Location = new System.Drawing.Point(3, 11);
    		this.label5.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
    		this.label5.Name = "label5";
    		this.label5.Size = new System.Drawing.Size(101, 17);
    		this.label5.TabIndex = 0;
    		this.label5.Text = "Classificação:";
    		//
    		// labelClassifica
    		//
    		this.labelClassifica.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
    		this.labelClassifica.Location = new System.Drawing.Point(223, 9);
    		this.labelClassifica.Name = "labelClassifica";
    		this.labelClassifica.Size = new System.Drawing.Size(306, 24);
    		this.labelClassifica.TabIndex = 3;
    		//
    		// txtClassifica
    		//
    		this.txtClassifica.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
    		this.txtClassifica.Location = new System.Drawing.Point(105, 9);
    		this.txtClassifica.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
    		this.txtClassifica.MaxLength = 0;
    		this.txtClassifica.Name = "txtClassifica";
    		this.txtClassifica.Size = new System.Drawing.Size(73, 24);
    		this.txtClassifica.TabIndex = 1;
    		this.txtClassifica.Enter += new System.EventHandler(this.txt_Enter);
    		this.txtClassifica.Validating += new System.ComponentModel.CancelEventHandler(this.txtClassifica_Validating);
    		//
    		// label4
    		//
    		this.label4.AutoSize = true;
    		this.label4.Location = new System.Drawing.Point(3, 36);
    		this.label4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
    		this.label4.Name = "label4";
    		this.label4.Size = new System.Drawing.Size(79, 17);
    		this.label4.TabIndex = 4;
    		this.label4.Text = "Situação :";
    		//
    		// labelSituacao
    		//
    		this.labelSituacao.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
    		this.labelSituacao.Location = new System.Drawing.Point(223, 35);
    		this.labelSituacao.Name = "labelSituacao";
    		this.labelSituacao.Size = new System.Drawing.Size(306, 24);
    		this.labelSituacao.TabIndex = 7;
    		//
    		// txtSituacao
    		//
    		this.txtSituacao.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
    		this.txtSituacao.Location = new System.Drawing.Point(105, 35);
    		this.txtSituacao.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
    		this.txtSituacao.MaxLength = 0;
    		this.txtSituacao.Name = "txtSituacao";
    		this.txtSituacao.Size = new System.Drawing.Size(73, 24);
    		this.txtSituacao.TabIndex = 5;
    		this.txtSituacao.Enter += new System.EventHandler(this.txt_Enter);
    		this.txtSituacao.Validating += new System.ComponentModel.CancelEventHandler(this.txtSituacao_Validating);
    		//
    		// label6
    		//
    		this.label6.AutoSize = true;
    		this.label6.Location = new System.Drawing.Point(3, 61);
    		this.label6.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
    		this.label6.Name = "label6";
    		this.label6.Size = new System.Drawing.Size(97, 17);
    		this.label6.TabIndex = 8;
    		this.label6.Text = "Localização :";
    		//
    		// labelLocalizacao
    		//
    		this.labelLocalizacao.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
    		this.labelLocalizacao.Location = new System.Drawing.Point(223, 61);
    		this.labelLocalizacao.Name = "labelLocalizacao";
    		this.labelLocalizacao.Size = new System.Drawing.Size(306, 24);
    		this.labelLocalizacao.TabIndex = 11;
    		//
    		// txtLocalizacao
    		//
    		this.txtLocalizacao.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
    		this.txtLocalizacao.Location = new System.Drawing.Point(105, 61);
    		this.txtLocalizacao.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
    		this.txtLocalizacao.MaxLength = 0;
    		this.txtLocalizacao.Name = "txtLocalizacao";
    		this.txtLocalizacao.Size = new System.Drawing.Size(73, 24);
    		this.txtLocalizacao.TabIndex = 9;
    		this.txtLocalizacao.TextChanged += new System.EventHandler(this.txtLocalizacao_TextChanged);
    		this.txtLocalizacao.Enter += new System.EventHandler(this.txt_Enter);
    		this.txtLocalizacao.Validating += new System.ComponentModel.CancelEventHandler(this.txtLocalizacao_Validating);
    		//
    		// label9
    		//
    		this.label9.AutoSize = true;
    		this.label9.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
    		this.label9.Location = new System.Drawing.Point(537, 10);
    		this.label9.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
    		this.label9.Name = "label9";
    		this.label9.Size = new System.Drawing.Size(92, 14);
    		this.label9.TabIndex = 13;
    		this.label9.Text = "Dt. Insc. J.F. :";
    		//
    		// label10
    		//
    		this.label10.AutoSize = true;
    		this.label10.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
    		this.label10.Location = new System.Drawing.Point(537, 35);
    		this.label10.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
    		this.label10.Name = "label10";
    		this.label10.Size = new System.Drawing.Size(94, 14);
    		this.label10.TabIndex = 15;
    		this.label10.Text = "Dt. Ent. C.M. :";
    		//
    		// label11
    		//
    		this.label11.AutoSize = true;
    		this.label11.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
    		this.label11.Location = new System.Drawing.Point(537, 59);
    		this.label11.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
    		this.label11.Name = "label11";
    		this.label11.Size = new System.Drawing.Size(85, 14);
    		this.label11.TabIndex = 17;
    		this.label11.Text = "Dt. Registo :";
    		//
    		// txtMorada1
    		//
    		this.txtMorada1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
    					| System.Windows.Forms.AnchorStyles.Right));
    		this.txtMorada1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
    		this.txtMorada1.Location = new System.Drawing.Point(105, 113);
    		this.txtMorada1.MaxLength = 80;
    		this.txtMorada1.Name = "txtMorada1";
    		this.txtMorada1.Size = new System.Drawing.Size(667, 24);
    		this.txtMorada1.TabIndex = 20;
    		this.txtMorada1.Enter += new System.EventHandler(this.txt_Enter);
    		//
    		// label12
    		//
    		this.label12.AutoSize = true;
    		this.label12.Location = new System.Drawing.Point(4, 115);
    		this.label12.Name = "label12";
    		this.label12.Size = new System.Drawing.Size(70, 17);
    		this.label12.TabIndex = 14;
    		this.label12.Text = "Morada :";
    		//
    		// txtMorada2
    		//
    		this.txtMorada2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
    					| System.Windows.Forms.AnchorStyles.Right));
    		this.txtMorada2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
    		this.txtMorada2.Location = new System.Drawing.Point(105, 139);
    		this.txtMorada2.MaxLength = 80;
    		this.txtMorada2.Name = "txtMorada2";
    		this.txtMorada2.Size = new System.Drawing.Size(667, 24);
    		this.txtMorada2.TabIndex = 21;
    		this.txtMorada2.Enter += new System.EventHandler(this.txt_Enter);
    		//
    		// ultraTabControl1
    		//
    		this.ultraTabControl1.Controls.Add(this.ultraTabSharedControlsPage1);
    		this.ultraTabControl1.Controls.Add(this.ultraTabPageControl1);
    		this.ultraTabControl1.Controls.Add(this.ultraTabPageControl3);
    		this.ultraTabControl1.Location = new System.Drawing.Point(6, 249);
    		this.ultraTabControl1.Name = "ultraTabControl1";
    		appearance1.BackColor = System.Drawing.SystemColors.ButtonFace;
    		appearance1.BackColor2 = System.Drawing.SystemColors.ButtonFace;
    		this.ultraTabControl1.SelectedTabAppearance = appearance1;
    		this.ultraTabControl1.SharedControlsPage = this.ultraTabSharedControlsPage1;
    		this.ultraTabControl1.Size = new System.Drawing.Size(766, 246);
    		this.ultraTabControl1.Style = Infragistics.Win.UltraWinTabControl.UltraTabControlStyle.VisualStudio;
    		this.ultraTabControl1.TabIndex = 38;
    		appearance2.BackColor = System.Drawing.SystemColors.ButtonFace;
    		appearance2.BackColor2 = System.Drawing.SystemColors.ButtonFace;
    		ultraTab1.ActiveAppearance = appearance2;
    		appearance3.BackColor = System.Drawing.SystemColors.ButtonFace;
    		appearance3.BackColor2 = System.Drawing.SystemColors.ButtonFace;
    		ultraTab1.Appearance = appearance3;
    		appearance4.BackColor = System.Drawing.SystemColors.ButtonFace;
    		appearance4.BackColor2 = System.Drawing.SystemColors.ButtonFace;
    		ultraTab1.SelectedAppearance = appearance4;
    		ultraTab1.TabPage = this.ultraTabPageControl1;
    		ultraTab1.Text = "A&gregado";
    		ultraTab2.TabPage = this.ultraTabPageControl3;
    		ultraTab2.Text = "&Observações";
    		this.ultraTabControl1.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
    					ultraTab1,
    					ultraTab2});
    		this.ultraTabControl1.ViewStyle = Infragistics.Win.UltraWinTabControl.ViewStyle.VisualStudio;
    		this.ultraTabControl1.SelectedTabChanged += new Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventHandler(this.ultraTabControl1_SelectedTabChanged);
    		//
    		// ultraTabSharedControlsPage1
    		//
    		this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
    		this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
    		this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(764, 223);
    		//
    		// txtID
    		//
    		this.txtID.Enabled = false;
    		this.txtID.Location = new System.Drawing.Point(4, 516);
    		this.txtID.Name = "txtID";
    		this.txtID.Size = new System.Drawing.Size(308, 24);
    		this.txtID.TabIndex = 41;
    		this.txtID.Visible = false;
    		//
    		// label8
    		//
    		this.label8.AutoSize = true;
    		this.label8.Location = new System.Drawing.Point(4, 191);
    		this.label8.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
    		this.label8.Name = "label8";
    		this.label8.Size = new System.Drawing.Size(86, 17);
    		this.label8.TabIndex = 26;
    		this.label8.Text = "Freguesia :";
    		//
    		// labelFreguesia
    		//
    		this.labelFreguesia.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
    		this.labelFreguesia.Location = new System.Drawing.Point(223, 191);
    		this.labelFreguesia.Name = "labelFreguesia";
    		this.labelFreguesia.Size = new System.Drawing.Size(306, 24);
    		this.labelFreguesia.TabIndex = 29;
    		//
    		// txtFreguesia
    		//
    		this.txtFreguesia.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
    		this.txtFreguesia.Location = new System.Drawing.Point(105, 191);
    		this.txtFreguesia.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
    		this.txtFreguesia.MaxLength = 0;
    		this.txtFreguesia.Name = "txtFreguesia";
    		this.txtFreguesia.Size = new System.Drawing.Size(73, 24);
    		this.txtFreguesia.TabIndex = 27;
    		this.txtFreguesia.Enter += new System.EventHandler(this.txt_Enter);
    		this.txtFreguesia.Validating += new System.ComponentModel.CancelEventHandler(this.txtFreguesia_Validating);
    		//
    		// label7
    		//
    		this.label7.AutoSize = true;
    		this.label7.Location = new System.Drawing.Point(4, 167);
    		this.label7.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
    		this.label7.Name = "label7";
    		this.label7.Size = new System.Drawing.Size(99, 17);
    		this.label7.TabIndex = 22;
    		this.label7.Text = "Cód. Postal :";
    		//
    		// labelCodigoPostal
    		//
    		this.labelCodigoPostal.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
    		this.labelCodigoPostal.Location = new System.Drawing.Point(223, 165);
    		this.labelCodigoPostal.Name = "labelCodigoPostal";
    		this.labelCodigoPostal.Size = new System.Drawing.Size(549, 24);
    		this.labelCodigoPostal.TabIndex = 25;
    		//
    		// txtCodigoPostal
    		//
    		this.txtCodigoPostal.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
    		this.txtCodigoPostal.Location = new System.Drawing.Point(105, 165);
    		this.txtCodigoPostal.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
    		this.txtCodigoPostal.MaxLength = 0;
    		this.txtCodigoPostal.Name = "txtCodigoPostal";
    		this.txtCodigoPostal.Size = new System.Drawing.Size(73, 24);
    		this.txtCodigoPostal.TabIndex = 23;
    		this.txtCodigoPostal.Enter += new System.EventHandler(this.txt_Enter);
    		this.txtCodigoPostal.Validating += new System.ComponentModel.CancelEventHandler(this.txtCodigoPostal_Validating);
    		//
    		// label1
    		//
    		this.label1.AutoSize = true;
    		this.label1.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
    		this.label1.Location = new System.Drawing.Point(537, 193);
    		this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
    		this.label1.Name = "label1";
    		this.label1.Size = new System.Drawing.Size(104, 14);
    		this.label1.TabIndex = 30;
    		this.label1.Text = "Dt. Limite Ent. :";
    		//
    		// label3
    		//
    		this.label3.AutoSize = true;
    		this.label3.Location = new System.Drawing.Point(4, 217);
    		this.label3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
    		this.label3.Name = "label3";
    		this.label3.Size = new System.Drawing.Size(54, 17);
    		this.label3.TabIndex = 32;
    		this.label3.Text = "Capa :";
    		//
    		// labelCapa
    		//
    		this.labelCapa.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
    		this.labelCapa.Location = new System.Drawing.Point(223, 217);
    		this.labelCapa.Name = "labelCapa";
    		this.labelCapa.Size = new System.Drawing.Size(549, 24);
    		this.labelCapa.TabIndex = 35;
    		//
    		// txtCapa
    		//
    		this.txtCapa.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
    		this.txtCapa.Location = new System.Drawing.Point(105, 217);
    		this.txtCapa.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
    		this.txtCapa.MaxLength = 0;
    		this.txtCapa.Name = "txtCapa";
    		this.txtCapa.Size = new System.Drawing.Size(73, 24);
    		this.txtCapa.TabIndex = 33;
    		this.txtCapa.Validating += new System.ComponentModel.CancelEventHandler(this.txtCapa_Validating);
    		//
    		// edatDataLimite
    		//
    		this.edatDataLimite.Conteudo = new System.DateTime(2008, 4, 9, 0, 0, 0, 0);
    		this.edatDataLimite.ConteudoAMD = "2008-04-09";
    		this.edatDataLimite.Location = new System.Drawing.Point(643, 191);
    		this.edatDataLimite.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
    		this.edatDataLimite.MaximumSize = new System.Drawing.Size(308, 41);
    		this.edatDataLimite.Name = "edatDataLimite";
    		this.edatDataLimite.ReadOnly = false;
    		this.edatDataLimite.Size = new System.Drawing.Size(129, 23);
    		this.edatDataLimite.TabIndex = 31;
    		//
    		// gridAgregado
    		//
    		this.gridAgregado.BarraProgresso = null;
    		this.gridAgregado.ConnectionString = "";
    		this.gridAgregado.Font = new System.Drawing.Font("Verdana", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
    		this.gridAgregado.ImagensNoTamanhoMinimo = true;
    		this.gridAgregado.Location = new System.Drawing.Point(3, 4);
    		this.gridAgregado.Margin = new System.Windows.Forms.Padding(4);
    		this.gridAgregado.MostraMenuContextoChecks = true;
    		this.gridAgregado.MostraMenuContextoImage = true;
    		this.gridAgregado.MultiSelect = false;
    		this.gridAgregado.Name = "gridAgregado";
    		this.gridAgregado.Size = new System.Drawing.Size(756, 179);
    		this.gridAgregado.SQLGroupBy = "";
    		this.gridAgregado.SQLOrderBy = "";
    		this.gridAgregado.TabelaNumRegisto = null;
    		this.gridAgregado.TabIndex = 0;
    		this.gridAgregado.TipoSQL = "SQL";
    		this.gridAgregado.ViewOrderBy = "";
    		this.gridAgregado.onGridDoubleClick += new WinJalridorLib.GridDoubleClickEventHandler(this.gridAgregado_onGridDoubleClick);
    		//
    		// edatDataCriacao
    		//
    		this.edatDataCriacao.Conteudo = new System.DateTime(2008, 4, 9, 0, 0, 0, 0);
    		this.edatDataCriacao.ConteudoAMD = "2008-04-09";
    		this.edatDataCriacao.Location = new System.Drawing.Point(643, 60);
    		this.edatDataCriacao.Margin = new System.Windows.Forms.Padding(5);
    		this.edatDataCriacao.MaximumSize = new System.Drawing.Size(231, 33);
    		this.edatDataCriacao.Name = "edatDataCriacao";
    		this.edatDataCriacao.ReadOnly = false;
    		this.edatDataCriacao.Size = new System.Drawing.Size(129, 23);
    		this.edatDataCriacao.TabIndex = 18;
    		//
    		// edatDataJunta
    		//
    		this.edatDataJunta.Conteudo = new System.DateTime(2008, 4, 9, 0, 0, 0, 0);
    		this.edatDataJunta.ConteudoAMD = "2008-04-09";
    		this.edatDataJunta.Location = new System.Drawing.Point(643, 10);
    		this.edatDataJunta.Margin = new System.Windows.Forms.Padding(5);
    		this.edatDataJunta.MaximumSize = new System.Drawing.Size(231, 33);
    		this.edatDataJunta.Name = "edatDataJunta";
    		this.edatDataJunta.ReadOnly = false;
    		this.edatDataJunta.Size = new System.Drawing.Size(129, 23);
    		this.edatDataJunta.TabIndex = 14;
    		//
    		// edatDataCamara
    		//
    		this.edatDataCamara.Conteudo = new System.DateTime(2008, 4, 9, 0, 0, 0, 0);
    		this.edatDataCamara.ConteudoAMD = "2008-04-09";
    		this.edatDataCamara.Location = new System.Drawing.Point(643, 35);
    		this.edatDataCamara.Margin = new System.Windows.Forms.Padding(4);
    		this.edatDataCamara.MaximumSize = new System.Drawing.Size(173, 27);
    		this.edatDataCamara.Name = "edatDataCamara";
    		this.edatDataCamara.ReadOnly = false;
    		this.edatDataCamara.Size = new System.Drawing.Size(129, 23);
    		this.edatDataCamara.TabIndex = 16;
    		//
    		// gridDocumentos
    		//
    		this.gridDocumentos.BarraProgresso = null;
    		this.gridDocumentos.ConnectionString = "";
    		this.gridDocumentos.ImagensNoTamanhoMinimo = true;
    		this.gridDocumentos.Location = new System.Drawing.Point(4, 4);
    		this.gridDocumentos.Margin = new System.Windows.Forms.Padding(4);
    		this.gridDocumentos.MostraMenuContextoChecks = true;
    		this.gridDocumentos.MostraMenuContextoImage = true;
    		this.gridDocumentos.MultiSelect = false;
    		this.gridDocumentos.Name = "gridDocumentos";
    		this.gridDocumentos.Size = new System.Drawing.Size(681, 290);
    		this.gridDocumentos.SQLGroupBy = "";
    		this.gridDocumentos.SQLOrderBy = "";
    		this.gridDocumentos.TabelaNumRegisto = null;
    		this.gridDocumentos.TabIndex = 0;
    		this.gridDocumentos.TipoSQL = "SQL";
    		this.gridDocumentos.ViewOrderBy = "";
    		//
    		// formProcessosIns
    		//
    		this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
    		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    		this.ClientSize = new System.Drawing.Size(779, 561);
    		this.ControlBox = false;
    		this.Controls.Add(this.label3);
    		this.Controls.Add(this.labelCapa);
    		this.Controls.Add(this.txtCapa);
    		this.Controls.Add(this.butCapa);
    		this.Controls.Add(this.edatDataLimite);
    		this.Controls.Add(this.label1);
    		this.Controls.Add(this.label8);
    		this.Controls.Add(this.labelFreguesia);
    		this.Controls.Add(this.txtFreguesia);
    		this.Controls.Add(this.butFreguesia);
    		this.Controls.Add(this.label7);
    		this.Controls.Add(this.labelCodigoPostal);
    		this.Controls.Add(this.txtCodigoPostal);
    		this.Controls.Add(this.butCodigoPostal);
    		this.Controls.Add(this.txtID);
    		this.Controls.Add(this.ultraTabControl1);
    		this.Controls.Add(this.txtMorada2);
    		this.Controls.Add(this.txtMorada1);
    		this.Controls.Add(this.label12);
    		this.Controls.Add(this.edatDataCriacao);
    		this.Controls.Add(this.label11);
    		this.Controls.Add(this.edatDataJunta);
    		this.Controls.Add(this.edatDataCamara);
    		this.Controls.Add(this.label10);
    		this.Controls.Add(this.label9);
    		this.Controls.Add(this.label6);
    		this.Controls.Add(this.labelLocalizacao);
    		this.Controls.Add(this.txtLocalizacao);
    		this.Controls.Add(this.butLocalizacao);
    		this.Controls.Add(this.label4);
    		this.Controls.Add(this.labelSituacao);
    		this.Controls.Add(this.txtSituacao);
    		this.Controls.Add(this.butSituacao);
    		this.Controls.Add(this.label5);
    		this.Controls.Add(this.labelClassifica);
    		this.Controls.Add(this.txtClassifica);
    		this.Controls.Add(this.butClassifica);
    		this.Controls.Add(this.txtNome);
    		this.Controls.Add(this.label2);
    		this.Controls.Add(this.butCancelar);
    		this.Controls.Add(this.butGravar);
    		this.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
    		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
    		this.KeyPreview = true;
    		this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
    		this.MaximizeBox = false;
    		this.MinimizeBox = false;
    		this.Name = "formProcessosIns";
    		this.ShowInTaskbar = false;
    		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
    		this.Text = "Processos";
    		this.Load += new System.EventHandler(this.formProcessosIns_Load);
    		this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.formProcessosIns_KeyPress);
    		this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.formProcessosIns_FormClosing);
    		this.ultraTabPageControl1.ResumeLayout(false);
    		this.ultraTabPageControl3.ResumeLayout(false);
    		this.ultraTabPageControl3.PerformLayout();
    		this.ultraTabPageControl2.ResumeLayout(false);
    		((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).EndInit();
    		this.ultraTabControl1.ResumeLayout(false);
    		this.ResumeLayout(false);
    		this.PerformLayout();
    	}
    	#endregion
    	
    	/// <summary>
    	/// Returns m_numregisto. After a successful save in mode "N", this is the identity value
    	/// read back from the insert; otherwise it is the value the constructor received.
    	/// </summary>
    	public int NumRegistoAdicionado {
    	    get {
    	        return m_numregisto;
    	    }
    	}
        #region Codigo adicionado

    	/// <summary>
    	/// Compared against "N" (new), "A" (edit) and "V" (view only) in Load and Gravar; any other
    	/// value matches none of their branches.
    	/// </summary>
    	private string m_modo="";
    	private int m_numregisto = 0;
    	/// <summary>
    	/// Set by add, edit and delete of household rows and never cleared; only butCancelar_Click
    	/// reads it, to ask before discarding the changes.
    	/// </summary>
    	private bool m_alterouagregado = false;
    	/// <summary>
    	/// Base SELECT for the household grid, built once without a WHERE clause; Load appends the
    	/// process filter. The left outer joins keep rows whose parentesco or profissão code has no
    	/// match, giving a null description.
    	/// </summary>
    	private System.Text.StringBuilder sqlAgregado = new System.Text.StringBuilder();
    	
    	/// <summary>
    	/// InitializeComponent must run before the grid setup below, because gridAgregado only
    	/// exists once it has run.
    	/// </summary>
    	public formProcessosIns(string modo,int numregisto)
    	{
    		InitializeComponent();

    		// Definir os ícones da janela
    		MainMod.SetIcon(this);
    		
    		// assume o modo da janela
    		m_modo = modo;
            m_numregisto = numregisto;
            
            // The column aliases here (profissaodesc, ParentescoD) must match the names given to
            // CriaColuna below, or the grid has no source for those columns.
            sqlAgregado.Append("Select agregado.numregisto,agregado.id,agregado.grauparentesco,agregado.profissao,profissoes.descricao as profissaodesc,");
            sqlAgregado.Append(" agregado.observacoes,Agregado.Nome,Agregado.Vencimento, ");
            sqlAgregado.Append(" Parentescos.Descricao as ParentescoD from Agregado ");
            sqlAgregado.Append(" left outer join Parentescos on Parentescos.codigo=agregado.grauparentesco ");
            sqlAgregado.Append(" left outer join Profissoes on Profissoes.codigo=agregado.profissao ");
            
            // grauparentesco, profissao and id are the only columns created with true in the
            // eighth argument. The save loop later reads these by name together with nome,
            // observacoes and vencimento, so renaming a column breaks Gravar.
            gridAgregado.CriaColuna("Nome","Nome",typeof(string),350,"L","","",false,false);
    	    gridAgregado.CriaColuna("ParentescoD","Parentesco",typeof(string),70,"L","","",false,false);
    	    gridAgregado.CriaColuna("grauparentesco","grauParentesco",typeof(string),100,"L","","",true,false);
            gridAgregado.CriaColuna("profissaodesc","Profissão",typeof(string),70,"L","","",false,false);
    	    gridAgregado.CriaColuna("profissao","Profissao",typeof(string),100,"L","","",true,false);
    	    gridAgregado.CriaColuna("vencimento","Vencimento",typeof(double),50,"R","N2","",false,false);
    	    gridAgregado.CriaColuna("observacoes","Observações",typeof(string),100,"L","","",false,false);
      		gridAgregado.CriaColuna("id","id",typeof(string),100,"L","","",true,false);
            gridAgregado.TipoSQL = "sql";
            gridAgregado.ConnectionString = MainMod.connWProcDocs;
            gridAgregado.TabelaNumRegisto = "Agregado";
      		// Loaded rows come back ordered by the parentesco code.
      		gridAgregado.SQLOrderBy = "grauparentesco";
      		// This overrides the designer's false, so butEliminarAgregado_Click can remove several
      		// selected rows at once.
      		gridAgregado.MultiSelect = true;

            // Column widths are restored under the key "gridAgregado", the same key that
            // SaveColsWidths uses in FormClosing.
            gridAgregado.ReadColsWidths(MainMod.connWProcDocs,"gridAgregado");

    	}

    	/// <summary>
    	/// Fills the form according to the mode. "A" and "V" load the stored row, "V" then locks
    	/// editing, and "N" prepares an empty record.
    	/// </summary>
    	private void formProcessosIns_Load(object sender, System.EventArgs e)
    	{
            if (m_modo == "A" || m_modo == "V")
            {
                // Set when no Processos row has this numregisto; the alert and close wait until
                // the reader and connection are released.
                bool eleminado = false;
                SqlConnection myConnection = new SqlConnection(MainMod.connWProcDocs);
                myConnection.Open();
                SqlCommand myCommand = new SqlCommand();
                myCommand.Connection = myConnection;
                myCommand.CommandText = "Select * from Processos where numregisto=@numregisto";
                // The record is looked up by its integer numregisto, while household rows are
                // later found through the text id read from this row.
                myCommand.Parameters.Add("@numregisto", SqlDbType.Int).Value = m_numregisto;
                SqlDataReader myReader = myCommand.ExecuteReader();
                try
                {
                    // Only the first row read is used.
                    if (myReader.Read())
                    {
                        txtID.Text = myReader["id"].ToString();
                        txtClassifica.Text = myReader["classificacao"].ToString();
                        // The Validating handlers are called directly to refresh each code's
                        // description label after the code is set; they ignore their arguments, so
                        // fresh or null event args both work.
                        txtClassifica_Validating(new object(), new System.ComponentModel.CancelEventArgs());
                        txtSituacao.Text = myReader["Situacao"].ToString();
                        txtSituacao_Validating(new object(), new System.ComponentModel.CancelEventArgs());
                        txtLocalizacao.Text = myReader["localizacao"].ToString();
                        txtLocalizacao_Validating(new object(), new System.ComponentModel.CancelEventArgs());
                        txtFreguesia.Text = myReader["freguesia"].ToString();
                        txtFreguesia_Validating(new object(), new System.ComponentModel.CancelEventArgs());
                        txtCodigoPostal.Text = myReader["codigopostal"].ToString();
                        txtCodigoPostal_Validating(new object(), new System.ComponentModel.CancelEventArgs());
                        txtCapa.Text = myReader["capa"].ToString();
                        txtCapa_Validating(null,null);
                        txtNome.Text = myReader["nome"].ToString();
                        txtMorada1.Text = myReader["morada1"].ToString();
                        txtMorada2.Text = myReader["morada2"].ToString();
                        txtObservacoes.Text = myReader["observacoes"].ToString();
                        // A database NULL becomes an empty string through ToString, so a missing
                        // date is passed to ConteudoAMD as "".
                        edatDataCamara.ConteudoAMD = myReader["datacamara"].ToString();
                        edatDataJunta.ConteudoAMD = myReader["datajunta"].ToString();
                        edatDataCriacao.ConteudoAMD = myReader["datacriacao"].ToString();
                        edatDataLimite.ConteudoAMD = myReader["datalimite"].ToString();
                    
                        System.Text.StringBuilder mysql = new System.Text.StringBuilder();
                        mysql.Append(sqlAgregado.ToString());
                        // The id is embedded as a string literal with single quotes doubled; for
                        // example, an id a'b becomes 'a''b' in the WHERE clause.
                        mysql.AppendFormat(" where agregado.processo='{0}'", myReader["id"].ToString().Replace("'", "''"));
                        gridAgregado.Carrega(mysql.ToString());
                    }
                    else
                    {
                        // No row means the record is no longer in Processos.
                        eleminado = true;
                    }
                }
                finally
                {
                    // The reader and connection are released before the alert, so no connection is
                    // held while the modal message is shown, and also when reading fails.
                    myReader.Close();
                    myReader.Dispose();
                    myCommand.Dispose();
                    myConnection.Close();
                    myConnection.Dispose();
                }

                // Reached only after the finally block, so the message box appears with the reader
                // and connection already closed.
                if (eleminado)
                {
                    Cursor.Current = Cursors.Default;
                    WinJalridorLib.Efun.AlertB("Registo Eliminado por outro Utilizador", "Atenção", "error", "OK", System.Drawing.SystemColors.ControlText, System.Drawing.SystemColors.Control);
                    this.Close();
                }
            }
            // View mode disables every control and then re-enables only Cancelar, the tab control
            // and the grid. This lets the user browse household rows and leave, while add, edit
            // and delete stay off; double-click editing is blocked separately in
            // gridAgregado_onGridDoubleClick.
            if (m_modo == "V")
            {
                MainMod.SetControlsEnabled(this.Controls, false);
                butCancelar.Enabled = true;
                ultraTabControl1.Enabled = true;
                gridAgregado.Enabled = true;
                butAdicionarAgregado.Enabled = false;
                butEliminarAgregado.Enabled = false;
                butAlterarAgredado.Enabled = false;
            }
            else if (m_modo == "N")
            {
                // All three default codes are set before any lookup runs, then each lookup fills
                // its description label.
                txtClassifica.Text = MainMod.defaultclassificacao;
                txtSituacao.Text = MainMod.defaultsituacao;
                txtLocalizacao.Text = MainMod.defaultlocalizacao;
                txtClassifica_Validating(new object(), new System.ComponentModel.CancelEventArgs());
                txtSituacao_Validating(new object(), new System.ComponentModel.CancelEventArgs());
                txtLocalizacao_Validating(new object(), new System.ComponentModel.CancelEventArgs());
                // The new GUID becomes Processos.id on insert and the processo value of every
                // Agregado row saved with it.
                txtID.Text = System.Guid.NewGuid().ToString();

                txtClassifica.Focus();
                // Clears the date values that the designer set, so a new record starts with empty
                // dates.
                edatDataCamara.ConteudoAMD = "";
                edatDataCriacao.ConteudoAMD = "";
                edatDataLimite.ConteudoAMD = "";
                edatDataCriacao.ConteudoAMD = "";            
                edatDataJunta.ConteudoAMD = "";
               
            }
    	    Cursor.Current = Cursors.Default;
    	}

        /// <summary>
        /// KeyPreview routes every key here first. Efun.ControlEnter receives the character by ref,
        /// and may change it, before it goes back into the event; its return value decides whether
        /// the key is marked handled.
        /// </summary>
        private void formProcessosIns_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            char teclapremida = e.KeyChar;
            e.Handled = WinJalridorLib.Efun.ControlEnter(this, ref teclapremida);
            e.KeyChar = teclapremida;
        }

    	/// <summary>
    	/// Selects the whole text on entry so typing replaces it. The cast assumes the sender is a
    	/// TextBox, which holds because this handler is attached only to TextBoxes.
    	/// </summary>
    	private void txt_Enter(object sender, System.EventArgs e)
    	{
    		((TextBox)sender).SelectAll();
    	}
    	

    	/// <summary>
    	/// Validates, then saves in two phases on one transaction: first the Processos row, then
    	/// the household rows. Any failure rolls back, shows the message and leaves the dialog open
    	/// for another try.
    	/// </summary>
    	private void butGravar_Click(object sender, System.EventArgs e)
    	{
    		// Required fields are checked in this order, and only the first empty one is reported
    		// and focused. Only emptiness is checked, not whether the lookup found the code. The
    		// address lines, the dates and the observations may stay empty.
    		if (this.txtClassifica.Text.Length==0) {
    		    WinJalridorLib.Efun.AlertB("A classificação não pode ser vazia!", "Atenção", "error", "OK", System.Drawing.SystemColors.ControlText, System.Drawing.SystemColors.Control);
    		    txtClassifica.Focus();
    		    return;
    		}
    		if (this.txtSituacao.Text.Length==0) {
    		    WinJalridorLib.Efun.AlertB("A situação não pode ser vazia!", "Atenção", "error", "OK", System.Drawing.SystemColors.ControlText, System.Drawing.SystemColors.Control);
    		    txtSituacao.Focus();
    		    return;
    		}
    		if (this.txtLocalizacao.Text.Length==0) {
    		    WinJalridorLib.Efun.AlertB("A localização não pode ser vazia!", "Atenção", "error", "OK", System.Drawing.SystemColors.ControlText, System.Drawing.SystemColors.Control);
    		    txtLocalizacao.Focus();
    		    return;
    		}
    		if (this.txtFreguesia.Text.Length==0) {
    		    WinJalridorLib.Efun.AlertB("A freguesia não pode ser vazia!", "Atenção", "error", "OK", System.Drawing.SystemColors.ControlText, System.Drawing.SystemColors.Control);
    		    txtFreguesia.Focus();
    		    return;
    		}
    		if (this.txtCapa.Text.Length==0) {
    		    WinJalridorLib.Efun.AlertB("A capa não pode ser vazia!", "Atenção", "error", "OK", System.Drawing.SystemColors.ControlText, System.Drawing.SystemColors.Control);
    		    txtCapa.Focus();
    		    return;
    		}
    		if (this.txtCodigoPostal.Text.Length==0) {
    		    WinJalridorLib.Efun.AlertB("O Código Postal não pode ser vazio!", "Atenção", "error", "OK", System.Drawing.SystemColors.ControlText, System.Drawing.SystemColors.Control);
    		    txtCodigoPostal.Focus();
    		    return;
    		}
    		if (this.txtNome.Text.Length==0) {
    		    WinJalridorLib.Efun.AlertB("O nome do requerente não pode ser vazio!", "Atenção", "error", "OK", System.Drawing.SystemColors.ControlText, System.Drawing.SystemColors.Control);
    		    txtNome.Focus();
    		    return;
    		}
    		
    		SqlConnection conn = new SqlConnection(MainMod.connWProcDocs);
            conn.Open();

            // Cria um objecto SQLCommand
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;
            // Every statement below is attached to this transaction, so the Processos row and the
            // household rows are committed or rolled back together.
            SqlTransaction dbTrans = conn.BeginTransaction();

            // Both the insert and the update use the same parameter set; only @id and @newreg
            // (insert) or @numregisto (update) are added per mode.
            cmd.Parameters.Add("@classificacao", SqlDbType.VarChar, 4).Value = txtClassifica.Text;
            cmd.Parameters.Add("@situacao", SqlDbType.VarChar, 4).Value = txtSituacao.Text;
            cmd.Parameters.Add("@localizacao", SqlDbType.VarChar, 4).Value = txtLocalizacao.Text;
            cmd.Parameters.Add("@nome", SqlDbType.VarChar, 80).Value = txtNome.Text;
            cmd.Parameters.Add("@morada1", SqlDbType.VarChar, 80).Value = txtMorada1.Text;
            cmd.Parameters.Add("@morada2", SqlDbType.VarChar, 80).Value = txtMorada2.Text;
            cmd.Parameters.Add("@codigopostal", SqlDbType.VarChar, 10).Value = txtCodigoPostal.Text;
            cmd.Parameters.Add("@freguesia", SqlDbType.VarChar, 4).Value = txtFreguesia.Text;
            cmd.Parameters.Add("@capa", SqlDbType.VarChar, 4).Value = txtCapa.Text;
            
            // Dates go to SQL as the text in ConteudoAMD, so an empty date field is sent as an
            // empty string, not as NULL.
            cmd.Parameters.Add("@datajunta", SqlDbType.VarChar, 10).Value = edatDataJunta.ConteudoAMD;
            cmd.Parameters.Add("@datacamara", SqlDbType.VarChar, 10).Value = edatDataCamara.ConteudoAMD;
            cmd.Parameters.Add("@datacriacao", SqlDbType.VarChar, 10).Value = edatDataCriacao.ConteudoAMD;
            cmd.Parameters.Add("@datalimite", SqlDbType.VarChar, 10).Value = edatDataLimite.ConteudoAMD;
            cmd.Parameters.Add("@observacoes", SqlDbType.Text).Value = txtObservacoes.Text;
            cmd.Transaction = dbTrans;

            if (m_modo == "N")
            {
                System.Text.StringBuilder insertsql = new System.Text.StringBuilder();
                insertsql.Append("Insert into Processos ");
                insertsql.Append("(id,classificacao,situacao,localizacao,nome,morada1,morada2,codigopostal,freguesia,datajunta,datacamara,datacriacao,datalimite,observacoes,capa)");
                insertsql.Append(" VALUES ");
                insertsql.Append(" (@id,@classificacao,@situacao,@localizacao,@nome,@morada1,@morada2,@codigopostal,@freguesia,@datajunta,@datacamara,@datacriacao,@datalimite,@observacoes,@capa)");
                // @@identity is read in the same batch as the insert, and its value returns
                // through the output parameter @newreg.
                insertsql.Append(";select @newreg=@@identity");
                cmd.CommandText = insertsql.ToString();
                cmd.Parameters.Add("@id", SqlDbType.VarChar, 40).Value = txtID.Text;
                cmd.Parameters.Add("@newreg", SqlDbType.Int);
                cmd.Parameters["@newreg"].Direction = ParameterDirection.Output;
                
                MainMod1.MovLog(System.DateTime.Now, "Tabela de Processos", "Criou novo registo", "", 0);
            }
            else if (m_modo == "A")
            {
                System.Text.StringBuilder updatesql = new System.Text.StringBuilder();
                updatesql.Append("Update Processos Set ");
                updatesql.Append("classificacao=@classificacao,situacao=@situacao,localizacao=@localizacao,");
                updatesql.Append("nome=@nome,morada1=@morada1,morada2=@morada2,codigopostal=@codigopostal,");
                updatesql.Append("freguesia=@freguesia,datajunta=@datajunta,datacamara=@datacamara,");
                updatesql.Append("datalimite=@datalimite,datacriacao=@datacriacao,observacoes=@observacoes, ");
                updatesql.Append("capa=@capa ");
                // The update is keyed by numregisto and leaves the id column untouched, so
                // existing household links stay valid.
                updatesql.Append("where numregisto=@numregisto ");
                cmd.CommandText = updatesql.ToString();
                cmd.Parameters.Add("@numregisto", SqlDbType.Int).Value = m_numregisto;
                MainMod1.MovLog(System.DateTime.Now, "Tabela de Processos", "Alterou  registo", "Processo: " + txtNome.Text, 0);
            }
            try
            {
                // Executa o comando SQL
                cmd.ExecuteNonQuery();
            }
            catch (System.Exception ex)
            {
                dbTrans.Rollback();
                // A duplicate key is recognised by the start of the SQL Server message and shown
                // as a short notice; any other error is shown with its own message.
                if (ex.Message.StartsWith("Cannot insert duplicate key row in object"))
                {
                    WinJalridorLib.Efun.AlertB("Código já existente!", "Atenção", "error", "OK", System.Drawing.SystemColors.ControlText, System.Drawing.SystemColors.Control);
                }
                else
                {
                    WinJalridorLib.Efun.AlertB(ex.Message, "Atenção", "error", "OK", System.Drawing.SystemColors.ControlText, System.Drawing.SystemColors.Control);
                }

                // After a rollback the connection is released, but the form keeps the entered data
                // so the user can correct it and save again.
                cmd.Dispose();
                conn.Close();
                conn.Dispose();
                return;
            }
            
            if (m_modo=="N")
            {
                // Only a new record needs this: the generated numregisto is read from the output
                // parameter and exposed through NumRegistoAdicionado.
                m_numregisto=MainMod.drint(cmd.Parameters["@newreg"].Value);
            }

            try
            {
                //altera ou insere o titular do processo
                cmd.CommandText="Select count(numregisto) from Agregado Where processo=@processo and grauparentesco='0000'";
                // The same command is reused for each statement, so its parameters are cleared
                // first and only the current statement's set is sent.
                cmd.Parameters.Clear();
                cmd.Parameters.Add("@processo",SqlDbType.VarChar,40).Value=txtID.Text;
                // Counts the requerente rows (grauparentesco "0000"). For a new process the count
                // is 0, so one is inserted with the applicant's name, a new GUID and the text
                // "Inserido Automaticamente". When editing, the existing requerente row is renamed
                // to the current name instead.
                if ((int)cmd.ExecuteScalar() == 0)
                {
                    cmd.CommandText = "Insert into Agregado (Processo,ID,Nome,GrauParentesco,Observacoes) Values (@processo,@id,@nome,@grauparentesco,@observacoes) ";
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add("@processo", SqlDbType.VarChar, 40).Value = txtID.Text;
                    cmd.Parameters.Add("@id", SqlDbType.VarChar, 40).Value = System.Guid.NewGuid().ToString();
                    cmd.Parameters.Add("@nome", SqlDbType.VarChar, 80).Value = txtNome.Text;
                    cmd.Parameters.Add("@grauparentesco", SqlDbType.VarChar, 4).Value = "0000";
                    cmd.Parameters.Add("@observacoes", SqlDbType.Text).Value = "Inserido Automaticamente";
                    cmd.ExecuteNonQuery();
                    MainMod1.MovLog(System.DateTime.Now, "Tabela de Processos", "Criou agregados", "", 0);
                }
                else
                {
                    cmd.CommandText = "update Agregado set Nome=@nome where processo=@processo and grauparentesco='0000' ";
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add("@processo", SqlDbType.VarChar, 40).Value = txtID.Text;
                    cmd.Parameters.Add("@nome", SqlDbType.VarChar, 80).Value = txtNome.Text;
                    cmd.ExecuteNonQuery();
                    MainMod1.MovLog(System.DateTime.Now, "Tabela de Processos", "Alterou composição de agregados", "", 0);
                }
            
                //grava os agregados
                cmd.Parameters.Clear();
                // All non-requerente household rows of the process are deleted and then rebuilt
                // from the grid, so the grid is the only source of truth. A row removed in the
                // grid disappears simply because it is not reinserted.
                cmd.CommandText="Delete from agregado where processo=@processo and grauparentesco<>'0000' ";
                cmd.Parameters.Add("@processo",SqlDbType.VarChar,40).Value=txtID.Text;
                cmd.ExecuteNonQuery();
            
                string wnome,wgrauparentesco,wobservacoes,wid,wprofissao;
                double wvencimento;
                // Every grid row is visited, including the requerente row. Other rows are inserted
                // again, while a "0000" row only updates profissão, vencimento and observações of
                // the requerente row kept above.
                for (int i=0;i<this.gridAgregado.Rows.Count;i++)
                {
                    wnome=gridAgregado.LeConteudo(i,"nome").ToString();
                    wgrauparentesco=gridAgregado.LeConteudo(i,"grauparentesco").ToString();
                    wobservacoes=gridAgregado.LeConteudo(i,"observacoes").ToString();
                    wid=gridAgregado.LeConteudo(i,"id").ToString();
                    wprofissao=gridAgregado.LeConteudo(i,"profissao").ToString();
                    wvencimento=WinJalridorLib.Efun.drdouble(gridAgregado.LeConteudo(i,"vencimento"));
                
                    if (wgrauparentesco!="0000")
                    {
                        cmd.Parameters.Clear();
                        cmd.CommandText = "Insert into Agregado (Processo,ID,Nome,GrauParentesco,Observacoes,profissao,vencimento) Values (@processo,@id,@nome,@grauparentesco,@observacoes,@profissao,@vencimento) ";
                        cmd.Parameters.Add("@processo", SqlDbType.VarChar, 40).Value = txtID.Text;
                        cmd.Parameters.Add("@nome", SqlDbType.VarChar, 80).Value = wnome;
                        cmd.Parameters.Add("@grauparentesco", SqlDbType.VarChar, 4).Value = wgrauparentesco;
                        cmd.Parameters.Add("@profissao", SqlDbType.VarChar, 4).Value = wprofissao;
                        cmd.Parameters.Add("@vencimento", SqlDbType.Money).Value = wvencimento;
                        cmd.Parameters.Add("@observacoes", SqlDbType.Text).Value = wobservacoes;
                        // Rows loaded from the database keep their existing id through the delete
                        // and reinsert. Rows added in this dialog have no id in the grid, so each
                        // gets a new GUID here.
                        if (wid.Trim().Length==0)
                        {
                            cmd.Parameters.Add("@id",SqlDbType.VarChar,40).Value=System.Guid.NewGuid().ToString();
                        }
                        else
                        {
                            cmd.Parameters.Add("@id",SqlDbType.VarChar,40).Value=wid;
                        }
                        cmd.ExecuteNonQuery();
                    }
                    else
                    {
                        cmd.Parameters.Clear();
                        cmd.CommandText = "Update Agregado Set profissao=@profissao,vencimento=@vencimento,observacoes=@observacoes where processo=@processo and grauparentesco='0000' ";
                        cmd.Parameters.Add("@processo", SqlDbType.VarChar, 40).Value = txtID.Text;
                        cmd.Parameters.Add("@profissao", SqlDbType.VarChar, 4).Value = wprofissao;
                        cmd.Parameters.Add("@vencimento", SqlDbType.Money).Value = wvencimento;
                        cmd.Parameters.Add("@observacoes", SqlDbType.Text).Value = wobservacoes;
                        cmd.ExecuteNonQuery();
                    }
                }

                // Commits only after the Processos row and every household statement have
                // succeeded.
                dbTrans.Commit();
            }
            catch (System.Exception ex)
            {
                // A failure after the main statement undoes the whole save in the same way.
                dbTrans.Rollback();
                WinJalridorLib.Efun.AlertB(ex.Message, "Atenção", "error", "OK", System.Drawing.SystemColors.ControlText, System.Drawing.SystemColors.Control);
                cmd.Dispose();
                conn.Close();
                conn.Dispose();
                return;
            }
            cmd.Dispose();
            conn.Close();
            conn.Dispose();
            // Setting DialogResult closes the modal dialog with OK, which tells the caller that
            // the data was saved.
            this.DialogResult=DialogResult.OK;
      
    	}

    	/// <summary>
    	/// Asks for confirmation only when household rows were changed; edits to the other fields
    	/// are dropped without asking.
    	/// </summary>
    	private void butCancelar_Click(object sender, System.EventArgs e)
    	{
    		if (m_alterouagregado==true)
    		{
    			string msg="Alterou o agregado deste processo!<br></br>Se continuar, perde as alterações efectuadas!";
    			int ret = WinJalridorLib.Efun.AlertB(msg, "ATENÇÃO", "warn","Continuar","Cancelar");
    			// Efun.AlertB returns 1 for the first button, "Continuar"; any other return leaves
    			// the dialog open.
    			if (ret != 1)	return;
    		}
    		this.DialogResult=DialogResult.Cancel;
    	}
    	

    	
    	private void txtCodigo_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    	{

    	}

    	/// <summary>
    	/// The search buttons pass true and the Validating handlers pass false as the third
    	/// argument to the same Pesquisas call, with the same TextBox and Label in both.
    	/// </summary>
    	private void butClassifica_Click(object sender, System.EventArgs e)
    	{
    		WProcDocs.Pesquisas.PesquisaClassifica(txtClassifica,labelClassifica,true,"");
    	}

    	private void txtClassifica_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    	{
    		WProcDocs.Pesquisas.PesquisaClassifica(txtClassifica,labelClassifica,false,"");
    	}

    	private void butSituacao_Click(object sender, System.EventArgs e)
    	{
    		WProcDocs.Pesquisas.PesquisaSituacoes(txtSituacao,labelSituacao,true,"");
    	}

    	private void txtSituacao_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    	{
    		WProcDocs.Pesquisas.PesquisaSituacoes(txtSituacao,labelSituacao,false,"");
    	}

    	private void butLocalizacao_Click(object sender, System.EventArgs e)
    	{
    		WProcDocs.Pesquisas.PesquisaLocalizacao(txtLocalizacao,labelLocalizacao,true,"");
    	}

    	private void txtLocalizacao_TextChanged(object sender, System.EventArgs e)
    	{
    		
    	}

    	private void txtLocalizacao_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    	{
    		WProcDocs.Pesquisas.PesquisaLocalizacao(txtLocalizacao,labelLocalizacao,false,"");
    	}

    	private void butCodigoPostal_Click(object sender, System.EventArgs e)
    	{
    		WProcDocs.Pesquisas.PesquisaCodigosPostais(txtCodigoPostal,labelCodigoPostal,true,"");
    	}

    	private void txtCodigoPostal_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    	{
    		WProcDocs.Pesquisas.PesquisaCodigosPostais(txtCodigoPostal,labelCodigoPostal,false,"");
    	}

    	private void butFreguesia_Click(object sender, System.EventArgs e)
    	{
            WProcDocs.Pesquisas.PesquisaFreguesias(txtFreguesia, labelFreguesia, true, "");
    	}

    	private void txtFreguesia_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    	{
    		WProcDocs.Pesquisas.PesquisaFreguesias(txtFreguesia,labelFreguesia,false,"");
    	}

    	/// <summary>
    	/// Saves the grid's column widths under the key that the constructor reads from, on every
    	/// close path, including a cancel.
    	/// </summary>
    	private void formProcessosIns_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
    	{
    	    gridAgregado.SaveColsWidths(MainMod.connWProcDocs,"gridAgregado");
    	}

    	/// <summary>
    	/// Opens the child dialog in mode "N" with empty values. On OK it appends a grid row from
    	/// the child's fields and leaves id empty, so the save later gives the row a new GUID. The
    	/// child's fields are read before Close and Dispose, which run whatever the result.
    	/// </summary>
    	private void butAdicionarAgregado_Click(object sender, System.EventArgs e)
    	{
    	    formProcessosInsAgregadoIns f = new formProcessosInsAgregadoIns("N","","","","",0);
    	    if (f.ShowDialog()==DialogResult.OK)
    	    {
    	        m_alterouagregado=true;
    	        DataRow myrow=gridAgregado.AdicionaLinha();
    	        myrow["Nome"]=f.txtNome.Text;
    	        myrow["GrauParentesco"]=f.txtParentesco.Text;
    	        myrow["ParentescoD"]=f.labelParentesco.Text;
    	        myrow["observacoes"]=f.txtObservacoes.Text;
    	        myrow["profissao"]=f.txtProfissao.Text;
    	        myrow["profissaodesc"]=f.labelProfissao.Text;
    	        myrow["vencimento"]=f.valVencimento.Valor;
    	    }
    	    f.Close();
    	    f.Dispose();
    	}

    	/// <summary>
    	/// Edits the grid's current row. LeConteudo without a row index reads that row, the values
    	/// are copied into the child dialog in mode "A", and on OK each column is written back.
    	/// With an empty grid it returns at once.
    	/// </summary>
    	private void butAlterarAgredado_Click(object sender, System.EventArgs e)
    	{
    		if (this.gridAgregado.Rows.Count==0)
    		{
    			return;
    		}
    		
    		string xnome=gridAgregado.LeConteudo("nome").ToString();
    		string xgrauparentesco=gridAgregado.LeConteudo("grauparentesco").ToString();
    		string xobservacoes=gridAgregado.LeConteudo("observacoes").ToString();
    		string xprofissao=gridAgregado.LeConteudo("profissao").ToString();
    		double xvencimento=WinJalridorLib.Efun.drdouble(gridAgregado.LeConteudo("vencimento"));
    		formProcessosInsAgregadoIns f = new formProcessosInsAgregadoIns("A",xnome,xgrauparentesco,xobservacoes,xprofissao,xvencimento);
    		if (f.ShowDialog()==DialogResult.OK)
    		{
    		    m_alterouagregado=true;
    	        gridAgregado.AlteraConteudo("Nome", f.txtNome.Text);
    	        gridAgregado.AlteraConteudo("GrauParentesco", f.txtParentesco.Text);
    	        gridAgregado.AlteraConteudo("ParentescoD", f.labelParentesco.Text);
    	        gridAgregado.AlteraConteudo("profissao", f.txtProfissao.Text);
    	        gridAgregado.AlteraConteudo("profissaodesc", f.labelProfissao.Text);
    	        gridAgregado.AlteraConteudo("vencimento", f.valVencimento.Valor);
    	        gridAgregado.AlteraConteudo("observacoes", f.txtObservacoes.Text);
    		}
    		f.Close();
    		f.Dispose();
        }

    	/// <summary>
    	/// Double-click opens the same editing path as the Alterar button, except in view mode,
    	/// where the buttons are disabled but the grid stays enabled.
    	/// </summary>
    	private void gridAgregado_onGridDoubleClick(object source)
    	{
    	    if (m_modo=="V")
    	    {
    	        return;
    	    }
    		this.butAlterarAgredado_Click(new object(),new System.EventArgs());
    	}

    	/// <summary>
    	/// Removes the selected rows from the grid only; the database changes at Gravar through the
    	/// delete and reinsert. If any selected row is the requerente ("0000"), the whole deletion
    	/// is refused before the confirmation question, and only a return of 1 ("Sim") goes ahead.
    	/// </summary>
    	private void butEliminarAgregado_Click(object sender, System.EventArgs e)
    	{
    		if (this.gridAgregado.Rows.Count==0)
    		{
    			return;
    		}
    		//verifica se o registo é o do requerente
    		foreach(object grauparentesco in this.gridAgregado.RegistosSeleccionados("grauparentesco"))
    		{
    		    if (grauparentesco.ToString()=="0000")
    		    {
    				WinJalridorLib.Efun.AlertB("Não pode eliminar o registo do requerente!", "Verificações", "warn", "OK", System.Drawing.SystemColors.ControlText, System.Drawing.SystemColors.Control);
    				return;
    		    }
            }
            int ret = WinJalridorLib.Efun.AlertB("Confirma a Eliminação do(s) Registo(s) Seleccionado(s)?","Eliminar", "warn","Sim","Não", System.Drawing.SystemColors.ControlText, System.Drawing.SystemColors.Control);
    		if (ret!=1)
    		{
    			return;
    		}
    		m_alterouagregado=true;
    		this.gridAgregado.EliminaLinhasSeleccionadas();
    	}

    	/// <summary>
    	/// Moves focus to the main control of the newly selected tab: index 0 is the Agregado grid,
    	/// and index 1 is the observations box.
    	/// </summary>
    	private void ultraTabControl1_SelectedTabChanged(object sender, Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventArgs e)
    	{
    		if (e.Tab.Index==0)
                {
                    gridAgregado.Focus();
                }
                else if (e.Tab.Index==1)
                {
                    txtObservacoes.Focus();
                }
    	}

    	private void butCapa_Click(object sender, System.EventArgs e)
    	{
    		WProcDocs.Pesquisas.PesquisaCapas(txtCapa,labelCapa,true,"");
    	}

    	/// <summary>
    	/// Also called from Load with null arguments, which is fine because the arguments are never
    	/// used.
    	/// </summary>
    	private void txtCapa_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    	{
    		WProcDocs.Pesquisas.PesquisaCapas(txtCapa,labelCapa,false,"");
    	}
        #endregion
    }
}
