namespace DartFormulaAI
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            menuStrip1 = new MenuStrip();
            mnuCharts = new ToolStripMenuItem();
            mnuChartVisitRounds = new ToolStripMenuItem();
            mnuChartVisitThrows = new ToolStripMenuItem();
            mnuChartRemaining = new ToolStripMenuItem();
            mnuChartHighVisits = new ToolStripMenuItem();
            mnuChartLegProgress = new ToolStripMenuItem();
            statusStrip1 = new StatusStrip();
            lblStatus = new ToolStripStatusLabel();
            tabMain = new TabControl();
            tabGame = new TabPage();
            tabHistory = new TabPage();
            tabStats = new TabPage();
            grpSetup = new GroupBox();
            lblPlayerName = new Label();
            txtPlayerName = new TextBox();
            btnAddPlayer = new Button();
            chkSimulated = new CheckBox();
            lblAccuracy = new Label();
            numAccuracy = new NumericUpDown();
            lvSetupPlayers = new ListView();
            btnRemovePlayer = new Button();
            lblGameType = new Label();
            cmbGameType = new ComboBox();
            lblFirstTo = new Label();
            numFirstTo = new NumericUpDown();
            chkDoubleOut = new CheckBox();
            btnStart = new Button();
            btnPause = new Button();
            pnlScoreboard = new Panel();
            vScrollBoard = new VScrollBar();
            lblThrow = new Label();
            txtThrow = new TextBox();
            lblCheckout = new Label();
            lblCommentary = new Label();
            lvPlayers = new ListView();
            lblFrom = new Label();
            txtFromId = new TextBox();
            lblTo = new Label();
            txtToId = new TextBox();
            btnLoadGames = new Button();
            btnReplay = new Button();
            btnDeleteGame = new Button();
            btnGameCharts = new Button();
            lvGames = new ListView();
            lvGamePlayers = new ListView();
            txtPlayerThrows = new TextBox();
            lblMatches = new Label();
            lvMatches = new ListView();
            btnMatchChart = new Button();
            btnSaveSeries = new Button();
            cmbSeries = new ComboBox();
            btnOpenSeries = new Button();
            btnBusts = new Button();
            btnPlayerStats = new Button();
            btnHighScores = new Button();
            btnMatchHighScores = new Button();
            btnWinnerVisits = new Button();
            btnLegsByThrows = new Button();
            chkWinnersOnly = new CheckBox();
            btnNineDarters = new Button();
            lblStatsPlayer = new Label();
            txtStatsPlayer = new TextBox();
            btnPlayerTotals = new Button();
            btnFinishTable = new Button();
            btnRegisterPlayer = new Button();
            lblColorKey = new Label();
            cmbColorKey = new ComboBox();
            btnPickColor = new Button();
            lblReport = new Label();
            dgvReport = new DataGridView();
            menuStrip1.SuspendLayout();
            statusStrip1.SuspendLayout();
            tabMain.SuspendLayout();
            SuspendLayout();
            // 
            // menuStrip1
            // 
            // 
            // mnuCharts
            // 
            mnuCharts.Text = "Charts";
            // 
            // mnuChartVisitRounds
            // 
            mnuChartVisitRounds.CheckOnClick = true;
            mnuChartVisitRounds.Text = "Visit scores per round";
            mnuChartVisitRounds.CheckedChanged += ChartSwitch_CheckedChanged;
            // 
            // mnuChartVisitThrows
            // 
            mnuChartVisitThrows.CheckOnClick = true;
            mnuChartVisitThrows.Text = "Throws of the visit";
            mnuChartVisitThrows.CheckedChanged += ChartSwitch_CheckedChanged;
            // 
            // mnuChartRemaining
            // 
            mnuChartRemaining.CheckOnClick = true;
            mnuChartRemaining.Text = "Remaining score";
            mnuChartRemaining.CheckedChanged += ChartSwitch_CheckedChanged;
            // 
            // mnuChartHighVisits
            // 
            mnuChartHighVisits.CheckOnClick = true;
            mnuChartHighVisits.Text = "High visits";
            mnuChartHighVisits.CheckedChanged += ChartSwitch_CheckedChanged;
            // 
            // mnuChartLegProgress
            // 
            mnuChartLegProgress.CheckOnClick = true;
            mnuChartLegProgress.Text = "Leg progress";
            mnuChartLegProgress.CheckedChanged += ChartSwitch_CheckedChanged;
            // 
            // statusStrip1
            // 
            // 
            // lblStatus
            // 
            lblStatus.Spring = true;
            lblStatus.TextAlign = ContentAlignment.MiddleLeft;
            lblStatus.Text = "Ready";
            // 
            // tabMain
            // 
            tabMain.Dock = DockStyle.Fill;
            tabMain.Name = "tabMain";
            tabMain.Controls.AddRange(new Control[] { tabGame, tabHistory, tabStats });
            // 
            // tabGame
            // 
            tabGame.Text = "Game";
            tabGame.Padding = new Padding(3);
            tabGame.Name = "tabGame";
            tabGame.Controls.AddRange(new Control[] { grpSetup, pnlScoreboard, vScrollBoard, lblThrow, txtThrow, lblCheckout, lblCommentary, lvPlayers });
            // 
            // tabHistory
            // 
            tabHistory.Text = "History";
            tabHistory.Padding = new Padding(3);
            tabHistory.Name = "tabHistory";
            tabHistory.Controls.AddRange(new Control[] { lblFrom, txtFromId, lblTo, txtToId, btnLoadGames, btnReplay, btnDeleteGame, btnGameCharts, lvGames, lvGamePlayers, txtPlayerThrows, lblMatches, lvMatches, btnMatchChart, btnSaveSeries, cmbSeries, btnOpenSeries });
            // 
            // tabStats
            // 
            tabStats.Text = "Statistics";
            tabStats.Padding = new Padding(3);
            tabStats.Name = "tabStats";
            tabStats.Controls.AddRange(new Control[] { btnBusts, btnPlayerStats, btnHighScores, btnMatchHighScores, btnWinnerVisits, btnLegsByThrows, chkWinnersOnly, btnNineDarters, lblStatsPlayer, txtStatsPlayer, btnPlayerTotals, btnFinishTable, btnRegisterPlayer, lblColorKey, cmbColorKey, btnPickColor, lblReport, dgvReport });
            // 
            // grpSetup
            // 
            grpSetup.Location = new Point(8, 8);
            grpSetup.Size = new Size(300, 540);
            grpSetup.Text = "New match";
            grpSetup.Name = "grpSetup";
            grpSetup.Controls.AddRange(new Control[] { lblPlayerName, txtPlayerName, btnAddPlayer, chkSimulated, lblAccuracy, numAccuracy, lvSetupPlayers, btnRemovePlayer, lblGameType, cmbGameType, lblFirstTo, numFirstTo, chkDoubleOut, btnStart, btnPause });
            // 
            // lblPlayerName
            // 
            lblPlayerName.AutoSize = true;
            lblPlayerName.Location = new Point(10, 28);
            lblPlayerName.Text = "Player";
            lblPlayerName.Name = "lblPlayerName";
            // 
            // txtPlayerName
            // 
            txtPlayerName.Location = new Point(10, 50);
            txtPlayerName.Size = new Size(180, 23);
            txtPlayerName.Name = "txtPlayerName";
            // 
            // btnAddPlayer
            // 
            btnAddPlayer.Location = new Point(200, 48);
            btnAddPlayer.Size = new Size(90, 27);
            btnAddPlayer.Text = "Add";
            btnAddPlayer.Name = "btnAddPlayer";
            btnAddPlayer.Click += btnAddPlayer_Click;
            // 
            // chkSimulated
            // 
            chkSimulated.AutoSize = true;
            chkSimulated.Location = new Point(10, 86);
            chkSimulated.Text = "Simulated";
            chkSimulated.Name = "chkSimulated";
            // 
            // lblAccuracy
            // 
            lblAccuracy.AutoSize = true;
            lblAccuracy.Location = new Point(120, 88);
            lblAccuracy.Text = "Accuracy";
            lblAccuracy.Name = "lblAccuracy";
            // 
            // numAccuracy
            // 
            numAccuracy.Location = new Point(200, 85);
            numAccuracy.Size = new Size(60, 23);
            numAccuracy.Minimum = 1;
            numAccuracy.Maximum = 10;
            numAccuracy.Value = 7;
            numAccuracy.Name = "numAccuracy";
            // 
            // lvSetupPlayers
            // 
            lvSetupPlayers.Location = new Point(10, 120);
            lvSetupPlayers.Size = new Size(280, 200);
            lvSetupPlayers.View = View.Details;
            lvSetupPlayers.FullRowSelect = true;
            lvSetupPlayers.HideSelection = false;
            lvSetupPlayers.Name = "lvSetupPlayers";
            lvSetupPlayers.Columns.Add("Name", 130);
            lvSetupPlayers.Columns.Add("Sim", 60);
            lvSetupPlayers.Columns.Add("Accuracy", 70);
            // 
            // btnRemovePlayer
            // 
            btnRemovePlayer.Location = new Point(10, 326);
            btnRemovePlayer.Size = new Size(100, 27);
            btnRemovePlayer.Text = "Remove";
            btnRemovePlayer.Name = "btnRemovePlayer";
            btnRemovePlayer.Click += btnRemovePlayer_Click;
            // 
            // lblGameType
            // 
            lblGameType.AutoSize = true;
            lblGameType.Location = new Point(10, 372);
            lblGameType.Text = "Game";
            lblGameType.Name = "lblGameType";
            // 
            // cmbGameType
            // 
            cmbGameType.Location = new Point(110, 368);
            cmbGameType.Size = new Size(100, 23);
            cmbGameType.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbGameType.Name = "cmbGameType";
            cmbGameType.Items.AddRange(new object[] { "301", "501", "701" });
            // 
            // lblFirstTo
            // 
            lblFirstTo.AutoSize = true;
            lblFirstTo.Location = new Point(10, 406);
            lblFirstTo.Text = "First to (legs)";
            lblFirstTo.Name = "lblFirstTo";
            // 
            // numFirstTo
            // 
            numFirstTo.Location = new Point(110, 402);
            numFirstTo.Size = new Size(60, 23);
            numFirstTo.Minimum = 1;
            numFirstTo.Maximum = 20;
            numFirstTo.Value = 2;
            numFirstTo.Name = "numFirstTo";
            // 
            // chkDoubleOut
            // 
            chkDoubleOut.AutoSize = true;
            chkDoubleOut.Location = new Point(10, 440);
            chkDoubleOut.Checked = true;
            chkDoubleOut.Text = "Double out";
            chkDoubleOut.Name = "chkDoubleOut";
            // 
            // btnStart
            // 
            btnStart.Location = new Point(10, 480);
            btnStart.Size = new Size(130, 34);
            btnStart.Text = "Start match";
            btnStart.Name = "btnStart";
            btnStart.Click += btnStart_Click;
            // 
            // btnPause
            // 
            btnPause.Location = new Point(150, 480);
            btnPause.Size = new Size(130, 34);
            btnPause.Text = "Pause";
            btnPause.Name = "btnPause";
            btnPause.Click += btnPause_Click;
            // 
            // pnlScoreboard
            // 
            pnlScoreboard.Location = new Point(320, 8);
            pnlScoreboard.Size = new Size(860, 300);
            pnlScoreboard.BackColor = Color.Black;
            pnlScoreboard.Name = "pnlScoreboard";
            // 
            // vScrollBoard
            // 
            vScrollBoard.Location = new Point(1184, 8);
            vScrollBoard.Size = new Size(20, 300);
            vScrollBoard.Name = "vScrollBoard";
            vScrollBoard.Scroll += vScrollBoard_Scroll;
            // 
            // lblThrow
            // 
            lblThrow.AutoSize = true;
            lblThrow.Location = new Point(320, 322);
            lblThrow.Text = "Throw";
            lblThrow.Name = "lblThrow";
            // 
            // txtThrow
            // 
            txtThrow.Location = new Point(380, 318);
            txtThrow.Size = new Size(140, 23);
            txtThrow.Name = "txtThrow";
            txtThrow.KeyDown += txtThrow_KeyDown;
            // 
            // lblCheckout
            // 
            lblCheckout.AutoSize = true;
            lblCheckout.Location = new Point(540, 322);
            lblCheckout.Text = "Checkout:";
            lblCheckout.Name = "lblCheckout";
            // 
            // lblCommentary
            // 
            lblCommentary.Location = new Point(320, 352);
            lblCommentary.Size = new Size(880, 40);
            lblCommentary.Text = "Add players and start a match.";
            lblCommentary.Name = "lblCommentary";
            // 
            // lvPlayers
            // 
            lvPlayers.Location = new Point(320, 400);
            lvPlayers.Size = new Size(880, 220);
            lvPlayers.View = View.Details;
            lvPlayers.FullRowSelect = true;
            lvPlayers.HideSelection = false;
            lvPlayers.Name = "lvPlayers";
            lvPlayers.Columns.Add("Name", 180);
            lvPlayers.Columns.Add("Score", 80);
            lvPlayers.Columns.Add("Throws", 250);
            lvPlayers.Columns.Add("Total", 80);
            lvPlayers.Columns.Add("Checkout", 250);
            lvPlayers.ColumnClick += lvPlayers_ColumnClick;
            // 
            // lblFrom
            // 
            lblFrom.AutoSize = true;
            lblFrom.Location = new Point(8, 12);
            lblFrom.Text = "From ID";
            lblFrom.Name = "lblFrom";
            // 
            // txtFromId
            // 
            txtFromId.Location = new Point(70, 8);
            txtFromId.Size = new Size(70, 23);
            txtFromId.Name = "txtFromId";
            // 
            // lblTo
            // 
            lblTo.AutoSize = true;
            lblTo.Location = new Point(150, 12);
            lblTo.Text = "To ID";
            lblTo.Name = "lblTo";
            // 
            // txtToId
            // 
            txtToId.Location = new Point(200, 8);
            txtToId.Size = new Size(70, 23);
            txtToId.Name = "txtToId";
            // 
            // btnLoadGames
            // 
            btnLoadGames.Location = new Point(280, 6);
            btnLoadGames.Size = new Size(110, 27);
            btnLoadGames.Text = "Show games";
            btnLoadGames.Name = "btnLoadGames";
            btnLoadGames.Click += btnLoadGames_Click;
            // 
            // btnReplay
            // 
            btnReplay.Location = new Point(400, 6);
            btnReplay.Size = new Size(90, 27);
            btnReplay.Text = "Replay";
            btnReplay.Name = "btnReplay";
            btnReplay.Click += btnReplay_Click;
            // 
            // btnDeleteGame
            // 
            btnDeleteGame.Location = new Point(500, 6);
            btnDeleteGame.Size = new Size(90, 27);
            btnDeleteGame.Text = "Delete";
            btnDeleteGame.Name = "btnDeleteGame";
            btnDeleteGame.Click += btnDeleteGame_Click;
            // 
            // btnGameCharts
            // 
            btnGameCharts.Location = new Point(600, 6);
            btnGameCharts.Size = new Size(110, 27);
            btnGameCharts.Text = "Saved chart";
            btnGameCharts.Name = "btnGameCharts";
            btnGameCharts.Click += btnGameCharts_Click;
            // 
            // lvGames
            // 
            lvGames.Location = new Point(8, 40);
            lvGames.Size = new Size(760, 300);
            lvGames.View = View.Details;
            lvGames.FullRowSelect = true;
            lvGames.HideSelection = false;
            lvGames.MultiSelect = false;
            lvGames.Name = "lvGames";
            lvGames.Columns.Add("ID", 50);
            lvGames.Columns.Add("Date", 130);
            lvGames.Columns.Add("Type", 170);
            lvGames.Columns.Add("Players", 60);
            lvGames.Columns.Add("Winner", 100);
            lvGames.Columns.Add("Throws", 60);
            lvGames.Columns.Add("Leg", 40);
            lvGames.Columns.Add("Notes", 140);
            lvGames.ColumnClick += lvGames_ColumnClick;
            lvGames.SelectedIndexChanged += lvGames_SelectedIndexChanged;
            // 
            // lvGamePlayers
            // 
            lvGamePlayers.Location = new Point(780, 40);
            lvGamePlayers.Size = new Size(460, 150);
            lvGamePlayers.View = View.Details;
            lvGamePlayers.FullRowSelect = true;
            lvGamePlayers.HideSelection = false;
            lvGamePlayers.MultiSelect = false;
            lvGamePlayers.Name = "lvGamePlayers";
            lvGamePlayers.Columns.Add("Name", 90);
            lvGamePlayers.Columns.Add("Legs", 45);
            lvGamePlayers.Columns.Add("Score", 55);
            lvGamePlayers.Columns.Add("Throws", 55);
            lvGamePlayers.Columns.Add("Last visit", 95);
            lvGamePlayers.Columns.Add("Checkout", 75);
            lvGamePlayers.Columns.Add("Avg", 45);
            lvGamePlayers.SelectedIndexChanged += lvGamePlayers_SelectedIndexChanged;
            // 
            // txtPlayerThrows
            // 
            txtPlayerThrows.Location = new Point(780, 200);
            txtPlayerThrows.Size = new Size(460, 140);
            txtPlayerThrows.Multiline = true;
            txtPlayerThrows.ReadOnly = true;
            txtPlayerThrows.ScrollBars = ScrollBars.Vertical;
            txtPlayerThrows.Name = "txtPlayerThrows";
            // 
            // lblMatches
            // 
            lblMatches.AutoSize = true;
            lblMatches.Location = new Point(8, 352);
            lblMatches.Text = "Matches";
            lblMatches.Name = "lblMatches";
            // 
            // lvMatches
            // 
            lvMatches.Location = new Point(8, 372);
            lvMatches.Size = new Size(760, 200);
            lvMatches.View = View.Details;
            lvMatches.FullRowSelect = true;
            lvMatches.HideSelection = false;
            lvMatches.MultiSelect = false;
            lvMatches.Name = "lvMatches";
            lvMatches.Columns.Add("First ID", 70);
            lvMatches.Columns.Add("Final ID", 70);
            lvMatches.Columns.Add("Type", 200);
            lvMatches.Columns.Add("Winner", 150);
            lvMatches.Columns.Add("Date", 150);
            // 
            // btnMatchChart
            // 
            btnMatchChart.Location = new Point(780, 372);
            btnMatchChart.Size = new Size(140, 27);
            btnMatchChart.Text = "Match chart";
            btnMatchChart.Name = "btnMatchChart";
            btnMatchChart.Click += btnMatchChart_Click;
            // 
            // btnSaveSeries
            // 
            btnSaveSeries.Location = new Point(780, 408);
            btnSaveSeries.Size = new Size(140, 27);
            btnSaveSeries.Text = "Save as series";
            btnSaveSeries.Name = "btnSaveSeries";
            btnSaveSeries.Click += btnSaveSeries_Click;
            // 
            // cmbSeries
            // 
            cmbSeries.Location = new Point(780, 460);
            cmbSeries.Size = new Size(300, 23);
            cmbSeries.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbSeries.Name = "cmbSeries";
            // 
            // btnOpenSeries
            // 
            btnOpenSeries.Location = new Point(1090, 458);
            btnOpenSeries.Size = new Size(120, 27);
            btnOpenSeries.Text = "Open series";
            btnOpenSeries.Name = "btnOpenSeries";
            btnOpenSeries.Click += btnOpenSeries_Click;
            // 
            // btnBusts
            // 
            btnBusts.Location = new Point(8, 8);
            btnBusts.Size = new Size(200, 30);
            btnBusts.Text = "Busts";
            btnBusts.Name = "btnBusts";
            btnBusts.Click += btnBusts_Click;
            // 
            // btnPlayerStats
            // 
            btnPlayerStats.Location = new Point(8, 44);
            btnPlayerStats.Size = new Size(200, 30);
            btnPlayerStats.Text = "Player statistics";
            btnPlayerStats.Name = "btnPlayerStats";
            btnPlayerStats.Click += btnPlayerStats_Click;
            // 
            // btnHighScores
            // 
            btnHighScores.Location = new Point(8, 80);
            btnHighScores.Size = new Size(200, 30);
            btnHighScores.Text = "High visits";
            btnHighScores.Name = "btnHighScores";
            btnHighScores.Click += btnHighScores_Click;
            // 
            // btnMatchHighScores
            // 
            btnMatchHighScores.Location = new Point(8, 116);
            btnMatchHighScores.Size = new Size(200, 30);
            btnMatchHighScores.Text = "Players' saved high visits";
            btnMatchHighScores.Name = "btnMatchHighScores";
            btnMatchHighScores.Click += btnMatchHighScores_Click;
            // 
            // btnWinnerVisits
            // 
            btnWinnerVisits.Location = new Point(8, 152);
            btnWinnerVisits.Size = new Size(200, 30);
            btnWinnerVisits.Text = "Winners' last visits";
            btnWinnerVisits.Name = "btnWinnerVisits";
            btnWinnerVisits.Click += btnWinnerVisits_Click;
            // 
            // btnLegsByThrows
            // 
            btnLegsByThrows.Location = new Point(8, 188);
            btnLegsByThrows.Size = new Size(200, 30);
            btnLegsByThrows.Text = "Legs by throw count";
            btnLegsByThrows.Name = "btnLegsByThrows";
            btnLegsByThrows.Click += btnLegsByThrows_Click;
            // 
            // chkWinnersOnly
            // 
            chkWinnersOnly.AutoSize = true;
            chkWinnersOnly.Location = new Point(12, 224);
            chkWinnersOnly.Text = "Winners only";
            chkWinnersOnly.Name = "chkWinnersOnly";
            // 
            // btnNineDarters
            // 
            btnNineDarters.Location = new Point(8, 254);
            btnNineDarters.Size = new Size(200, 30);
            btnNineDarters.Text = "Nine-dart legs";
            btnNineDarters.Name = "btnNineDarters";
            btnNineDarters.Click += btnNineDarters_Click;
            // 
            // lblStatsPlayer
            // 
            lblStatsPlayer.AutoSize = true;
            lblStatsPlayer.Location = new Point(8, 294);
            lblStatsPlayer.Text = "Player";
            lblStatsPlayer.Name = "lblStatsPlayer";
            // 
            // txtStatsPlayer
            // 
            txtStatsPlayer.Location = new Point(8, 316);
            txtStatsPlayer.Size = new Size(200, 23);
            txtStatsPlayer.Name = "txtStatsPlayer";
            // 
            // btnPlayerTotals
            // 
            btnPlayerTotals.Location = new Point(8, 348);
            btnPlayerTotals.Size = new Size(200, 30);
            btnPlayerTotals.Text = "Player totals";
            btnPlayerTotals.Name = "btnPlayerTotals";
            btnPlayerTotals.Click += btnPlayerTotals_Click;
            // 
            // btnFinishTable
            // 
            btnFinishTable.Location = new Point(8, 384);
            btnFinishTable.Size = new Size(200, 30);
            btnFinishTable.Text = "Finish table";
            btnFinishTable.Name = "btnFinishTable";
            btnFinishTable.Click += btnFinishTable_Click;
            // 
            // btnRegisterPlayer
            // 
            btnRegisterPlayer.Location = new Point(8, 420);
            btnRegisterPlayer.Size = new Size(200, 30);
            btnRegisterPlayer.Text = "Register player";
            btnRegisterPlayer.Name = "btnRegisterPlayer";
            btnRegisterPlayer.Click += btnRegisterPlayer_Click;
            // 
            // lblColorKey
            // 
            lblColorKey.AutoSize = true;
            lblColorKey.Location = new Point(8, 466);
            lblColorKey.Text = "Colour";
            lblColorKey.Name = "lblColorKey";
            // 
            // cmbColorKey
            // 
            cmbColorKey.Location = new Point(8, 488);
            cmbColorKey.Size = new Size(200, 23);
            cmbColorKey.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbColorKey.Name = "cmbColorKey";
            cmbColorKey.Items.AddRange(new object[] { "SB_BACK", "SB_FORE", "SB_SEL_BACK", "SB_SEL_FORE", "SB_WIN_BACK", "SB_WIN_FORE", "_AREA_BACK_COLOR", "_CHART_BACK_COLOR" });
            // 
            // btnPickColor
            // 
            btnPickColor.Location = new Point(8, 520);
            btnPickColor.Size = new Size(200, 30);
            btnPickColor.Text = "Pick colour";
            btnPickColor.Name = "btnPickColor";
            btnPickColor.Click += btnPickColor_Click;
            // 
            // lblReport
            // 
            lblReport.AutoSize = true;
            lblReport.Location = new Point(220, 8);
            lblReport.Text = "Report";
            lblReport.Name = "lblReport";
            // 
            // dgvReport
            // 
            dgvReport.Location = new Point(220, 30);
            dgvReport.Size = new Size(1020, 590);
            dgvReport.ReadOnly = true;
            dgvReport.AllowUserToAddRows = false;
            dgvReport.AllowUserToDeleteRows = false;
            dgvReport.RowHeadersVisible = false;
            dgvReport.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvReport.Name = "dgvReport";
            menuStrip1.Items.Add(mnuCharts);
            mnuCharts.DropDownItems.AddRange(new ToolStripItem[] { mnuChartVisitRounds, mnuChartVisitThrows, mnuChartRemaining, mnuChartHighVisits, mnuChartLegProgress });
            statusStrip1.Items.Add(lblStatus);
            // 
            // Form1
            // 
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(1260, 720);
            Controls.Add(tabMain);
            Controls.Add(statusStrip1);
            Controls.Add(menuStrip1);
            MainMenuStrip = menuStrip1;
            Name = "Form1";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "DartFormulaAI";
            Load += Form1_Load;
            menuStrip1.ResumeLayout(false);
            menuStrip1.PerformLayout();
            statusStrip1.ResumeLayout(false);
            statusStrip1.PerformLayout();
            tabMain.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private MenuStrip menuStrip1;
        private ToolStripMenuItem mnuCharts;
        private ToolStripMenuItem mnuChartVisitRounds;
        private ToolStripMenuItem mnuChartVisitThrows;
        private ToolStripMenuItem mnuChartRemaining;
        private ToolStripMenuItem mnuChartHighVisits;
        private ToolStripMenuItem mnuChartLegProgress;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel lblStatus;
        private TabControl tabMain;
        private TabPage tabGame;
        private TabPage tabHistory;
        private TabPage tabStats;
        private GroupBox grpSetup;
        private Label lblPlayerName;
        private TextBox txtPlayerName;
        private Button btnAddPlayer;
        private CheckBox chkSimulated;
        private Label lblAccuracy;
        private NumericUpDown numAccuracy;
        private ListView lvSetupPlayers;
        private Button btnRemovePlayer;
        private Label lblGameType;
        private ComboBox cmbGameType;
        private Label lblFirstTo;
        private NumericUpDown numFirstTo;
        private CheckBox chkDoubleOut;
        private Button btnStart;
        private Button btnPause;
        private Panel pnlScoreboard;
        private VScrollBar vScrollBoard;
        private Label lblThrow;
        private TextBox txtThrow;
        private Label lblCheckout;
        private Label lblCommentary;
        private ListView lvPlayers;
        private Label lblFrom;
        private TextBox txtFromId;
        private Label lblTo;
        private TextBox txtToId;
        private Button btnLoadGames;
        private Button btnReplay;
        private Button btnDeleteGame;
        private Button btnGameCharts;
        private ListView lvGames;
        private ListView lvGamePlayers;
        private TextBox txtPlayerThrows;
        private Label lblMatches;
        private ListView lvMatches;
        private Button btnMatchChart;
        private Button btnSaveSeries;
        private ComboBox cmbSeries;
        private Button btnOpenSeries;
        private Button btnBusts;
        private Button btnPlayerStats;
        private Button btnHighScores;
        private Button btnMatchHighScores;
        private Button btnWinnerVisits;
        private Button btnLegsByThrows;
        private CheckBox chkWinnersOnly;
        private Button btnNineDarters;
        private Label lblStatsPlayer;
        private TextBox txtStatsPlayer;
        private Button btnPlayerTotals;
        private Button btnFinishTable;
        private Button btnRegisterPlayer;
        private Label lblColorKey;
        private ComboBox cmbColorKey;
        private Button btnPickColor;
        private Label lblReport;
        private DataGridView dgvReport;
    }
}
