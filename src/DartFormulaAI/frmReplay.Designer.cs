namespace DartFormulaAI
{
    partial class frmReplay
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle12 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle13 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle14 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle15 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle16 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle17 = new System.Windows.Forms.DataGridViewCellStyle();
            this.btnPrevStep = new System.Windows.Forms.Button();
            this.btnNextStep = new System.Windows.Forms.Button();
            this.labelReplay = new System.Windows.Forms.Label();
            this.gridReplay = new System.Windows.Forms.DataGridView();
            this.playerBInfoBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.lblinfo = new System.Windows.Forms.Label();
            this.Rank = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PlayerName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Throws = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.VisitScore = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Total = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Checkout = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.AVG = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.LEG = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.gridReplay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.playerBInfoBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // btnPrevStep
            // 
            this.btnPrevStep.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnPrevStep.Location = new System.Drawing.Point(114, 610);
            this.btnPrevStep.Name = "btnPrevStep";
            this.btnPrevStep.Size = new System.Drawing.Size(94, 34);
            this.btnPrevStep.TabIndex = 0;
            this.btnPrevStep.Text = "Prev";
            this.btnPrevStep.UseVisualStyleBackColor = true;
            this.btnPrevStep.Click += new System.EventHandler(this.btnPrevStep_Click);
            // 
            // btnNextStep
            // 
            this.btnNextStep.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnNextStep.Location = new System.Drawing.Point(214, 610);
            this.btnNextStep.Name = "btnNextStep";
            this.btnNextStep.Size = new System.Drawing.Size(94, 34);
            this.btnNextStep.TabIndex = 1;
            this.btnNextStep.Text = "Next";
            this.btnNextStep.UseVisualStyleBackColor = true;
            this.btnNextStep.Click += new System.EventHandler(this.btnNextStep_Click);
            // 
            // labelReplay
            // 
            this.labelReplay.AutoSize = true;
            this.labelReplay.Font = new System.Drawing.Font("Segoe UI", 16F);
            this.labelReplay.Location = new System.Drawing.Point(53, 161);
            this.labelReplay.Name = "labelReplay";
            this.labelReplay.Size = new System.Drawing.Size(90, 37);
            this.labelReplay.TabIndex = 2;
            this.labelReplay.Text = "label1";
            // 
            // gridReplay
            // 
            this.gridReplay.AllowUserToAddRows = false;
            this.gridReplay.AllowUserToDeleteRows = false;
            this.gridReplay.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridReplay.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridReplay.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Rank,
            this.PlayerName,
            this.Throws,
            this.VisitScore,
            this.Total,
            this.Checkout,
            this.AVG,
            this.LEG});
            this.gridReplay.Location = new System.Drawing.Point(53, 201);
            this.gridReplay.Name = "gridReplay";
            this.gridReplay.ReadOnly = true;
            this.gridReplay.RowHeadersVisible = false;
            this.gridReplay.RowHeadersWidth = 51;
            dataGridViewCellStyle9.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gridReplay.RowsDefaultCellStyle = dataGridViewCellStyle9;
            this.gridReplay.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridReplay.Size = new System.Drawing.Size(1199, 380);
            this.gridReplay.TabIndex = 4;
            this.gridReplay.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.gridReplay_CellFormatting);
            this.gridReplay.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.gridReplay_CellMouseDown);
            // 
            // playerBInfoBindingSource
            // 
            this.playerBInfoBindingSource.DataSource = typeof(DartFormulaAI.PlayerBInfo);
            // 
            // lblinfo
            // 
            this.lblinfo.AutoSize = true;
            this.lblinfo.Font = new System.Drawing.Font("Segoe UI", 16F);
            this.lblinfo.Location = new System.Drawing.Point(53, 9);
            this.lblinfo.Name = "lblinfo";
            this.lblinfo.Size = new System.Drawing.Size(90, 37);
            this.lblinfo.TabIndex = 5;
            this.lblinfo.Text = "label1";
            // 
            // Rank
            // 
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.BottomRight;
            this.Rank.DefaultCellStyle = dataGridViewCellStyle10;
            this.Rank.HeaderText = "No";
            this.Rank.MinimumWidth = 6;
            this.Rank.Name = "Rank";
            this.Rank.ReadOnly = true;
            this.Rank.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Rank.Width = 60;
            // 
            // PlayerName
            // 
            dataGridViewCellStyle11.Alignment = System.Windows.Forms.DataGridViewContentAlignment.BottomLeft;
            this.PlayerName.DefaultCellStyle = dataGridViewCellStyle11;
            this.PlayerName.HeaderText = "Name";
            this.PlayerName.MinimumWidth = 6;
            this.PlayerName.Name = "PlayerName";
            this.PlayerName.ReadOnly = true;
            this.PlayerName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.PlayerName.Width = 160;
            // 
            // Throws
            // 
            dataGridViewCellStyle12.Alignment = System.Windows.Forms.DataGridViewContentAlignment.BottomCenter;
            this.Throws.DefaultCellStyle = dataGridViewCellStyle12;
            this.Throws.HeaderText = "Throws";
            this.Throws.MinimumWidth = 6;
            this.Throws.Name = "Throws";
            this.Throws.ReadOnly = true;
            this.Throws.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Throws.Width = 210;
            // 
            // VisitScore
            // 
            dataGridViewCellStyle13.Alignment = System.Windows.Forms.DataGridViewContentAlignment.BottomRight;
            this.VisitScore.DefaultCellStyle = dataGridViewCellStyle13;
            this.VisitScore.HeaderText = "VisitScore";
            this.VisitScore.MinimumWidth = 6;
            this.VisitScore.Name = "VisitScore";
            this.VisitScore.ReadOnly = true;
            this.VisitScore.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.VisitScore.Width = 140;
            // 
            // Total
            // 
            dataGridViewCellStyle14.Alignment = System.Windows.Forms.DataGridViewContentAlignment.BottomRight;
            this.Total.DefaultCellStyle = dataGridViewCellStyle14;
            this.Total.HeaderText = "Total";
            this.Total.MinimumWidth = 6;
            this.Total.Name = "Total";
            this.Total.ReadOnly = true;
            this.Total.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Total.Width = 140;
            // 
            // Checkout
            // 
            dataGridViewCellStyle15.Alignment = System.Windows.Forms.DataGridViewContentAlignment.BottomCenter;
            this.Checkout.DefaultCellStyle = dataGridViewCellStyle15;
            this.Checkout.HeaderText = "Checkout";
            this.Checkout.MinimumWidth = 6;
            this.Checkout.Name = "Checkout";
            this.Checkout.ReadOnly = true;
            this.Checkout.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Checkout.Width = 180;
            // 
            // AVG
            // 
            dataGridViewCellStyle16.Alignment = System.Windows.Forms.DataGridViewContentAlignment.BottomRight;
            this.AVG.DefaultCellStyle = dataGridViewCellStyle16;
            this.AVG.HeaderText = "AVG";
            this.AVG.MinimumWidth = 6;
            this.AVG.Name = "AVG";
            this.AVG.ReadOnly = true;
            this.AVG.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.AVG.Width = 125;
            // 
            // LEG
            // 
            dataGridViewCellStyle17.Alignment = System.Windows.Forms.DataGridViewContentAlignment.BottomRight;
            this.LEG.DefaultCellStyle = dataGridViewCellStyle17;
            this.LEG.HeaderText = "Leg";
            this.LEG.MinimumWidth = 6;
            this.LEG.Name = "LEG";
            this.LEG.ReadOnly = true;
            this.LEG.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.LEG.Width = 125;
            // 
            // frmReplay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 21F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1298, 651);
            this.Controls.Add(this.lblinfo);
            this.Controls.Add(this.gridReplay);
            this.Controls.Add(this.labelReplay);
            this.Controls.Add(this.btnNextStep);
            this.Controls.Add(this.btnPrevStep);
            this.Name = "frmReplay";
            this.Text = "Replay";
            this.Load += new System.EventHandler(this.frmReplay_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridReplay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.playerBInfoBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnPrevStep;
        private System.Windows.Forms.Button btnNextStep;
        private System.Windows.Forms.Label labelReplay;
        private System.Windows.Forms.DataGridView gridReplay;
        private System.Windows.Forms.Label lblinfo;
        private System.Windows.Forms.BindingSource playerBInfoBindingSource;
        private System.Windows.Forms.DataGridViewTextBoxColumn Rank;
        private System.Windows.Forms.DataGridViewTextBoxColumn PlayerName;
        private System.Windows.Forms.DataGridViewTextBoxColumn Throws;
        private System.Windows.Forms.DataGridViewTextBoxColumn VisitScore;
        private System.Windows.Forms.DataGridViewTextBoxColumn Total;
        private System.Windows.Forms.DataGridViewTextBoxColumn Checkout;
        private System.Windows.Forms.DataGridViewTextBoxColumn AVG;
        private System.Windows.Forms.DataGridViewTextBoxColumn LEG;
    }
}
