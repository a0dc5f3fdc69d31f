/*
 * Runs a Windows Forms Sudoku game on a 9 by 9 array of SodukoElement cells placed straight on the
 * form, with the first index as the horizontal position. ShowPopup opens a digit menu for a cell
 * and stores its position in ligneclick and colclick, which ChoiceClick and the notes handlers
 * then use. Puzzles come from the built-in pb1 array at start, from XML files through
 * XMLDataWriter, or from MenuNew, which seeds a random grid, solves it with SodukoSolver and then
 * empties mirrored pairs of cells. Enabled marks editable cells and disabled cells are clues. The
 * form background is painted in statusBrush, which the interactive Total mode sets to blue or red
 * after each solver check.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Reflection;

namespace AldaLia
{
	public class SodukoForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Shared by OnPaint and the Total-mode handlers: blue after the solver last succeeded on
		/// the grid, red after it failed. The colour is changed in place and followed by Invalidate
		/// so that the form repaints.
		/// </summary>
		private SolidBrush statusBrush = new SolidBrush(Color.Blue) ; 
		private System.Windows.Forms.MainMenu Options;
		private System.Windows.Forms.MenuItem menuItemFile;
		private System.Windows.Forms.MenuItem menuItemCreate;
		private System.Windows.Forms.MenuItem menuItemLoad;
		private System.Windows.Forms.MenuItem menuItemSave;
		private System.Windows.Forms.MenuItem menuItemSeparatorLoad;
		private System.Windows.Forms.MenuItem menuItemSaveSol;
		private System.Windows.Forms.MenuItem menuItemExit;
		private System.Windows.Forms.MenuItem menuItemSolve;
		private System.Windows.Forms.MenuItem menuItemSeparatorSolve;
        private MenuItem menuItemAbout;

		public string CurrentFileName ;
        private MenuItem menuItemNew;
        private MenuItem menuItemSeparatorCreate;
        private MenuItem menuItemRestart;
        private MenuItem menuItemHelp;
        private MenuItem menuItemHint;
		private MenuItem menuItemBlocked;
		private Label labelGuessing;
        private MenuItem menuItemRules;
        /// <summary>
        /// Set to 27 by 27 in SodukoForm_Load and used both to place the cells and to open the
        /// context menus over the clicked cell.
        /// </summary>
        private Size sizeTile;
        private MenuItem menuItemSeparatorInteractive;
        private MenuItem menuItemNewHard;
        private MenuItem menuItemNewMedium;
        private MenuItem menuItemNewEasy;
        private MenuItem menuItemInteractive;
        private MenuItem menuItemInteractiveBasic;
        private MenuItem menuItemInteractiveTotal;

        /// <summary>
        /// Drives most grid loops, but CheckRectangle, ValueOK, CreateEmptyCells and
        /// VacateAnotherPairOfCells use literal 3, 8 and 9, so those methods assume a size of 9.
        /// </summary>
        private static int GridSize = 9;

		public SodukoForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            this.Text = "AldaLia 1.4";
			this.FormBorderStyle = FormBorderStyle.Fixed3D;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			System.Drawing.Graphics g = e.Graphics ;
			
			// Fills the whole client area. The 243-pixel grid of cells covers the top part, so the
			// status colour shows around and below it.
			g.FillRectangle(statusBrush, this.ClientRectangle) ; 
			
		}
		protected override void OnClosed(EventArgs e)
		{
		}


        /// <summary>
        /// Returns false if any value repeats along this first index. The loop stops at GridSize - 1
        /// because the last cell has nothing after it to compare with.
        /// </summary>
        public bool CheckLigne(int ligne)
        {
            for (int i = 0; i < GridSize - 1; i++)
            {
                if (this.CheckForDoublesLigne(ligne, i, false) != -1)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the second index of the first other cell along this first index that holds the
        /// same value as (_ligne, _col), or -1 if there is none. An empty cell (0) returns -1 at
        /// once. With _all false the scan starts after _col, which is enough for the forward
        /// pairwise pass in CheckLigne. With _all true the whole line is scanned. Example: 5 at
        /// _col 2 and again at 6, with _all false, gives 6.
        /// </summary>
        public int CheckForDoublesLigne(int _ligne, int _col, bool _all)
        {
            int ret = -1;
            int k = 0;

            if (!_all) k = _col + 1;

            if (SodukoControls[_ligne, _col].Value == 0) return ret;

            for (int i = k; i < GridSize; i++)
            {
                if (i != _col && SodukoControls[_ligne, i].Value == SodukoControls[_ligne, _col].Value)
                {
                    ret = i;
                    break;
                }

            }
            return ret;
        }


        /// <summary>
        /// Runs the same forward pairwise check as CheckLigne, but along the first index for a
        /// fixed second index, through CheckForDoublesCol.
        /// </summary>
        public bool CheckColonne(int col)
        {
            for (int i = 0; i < GridSize - 1; i++)
            {
                if (this.CheckForDoublesCol(i, col, false) != -1)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Mirrors CheckForDoublesLigne: it fixes _col, scans the first index and returns the first
        /// index of a matching nonzero value, or -1. With _all false the scan starts after _ligne.
        /// </summary>
        public int CheckForDoublesCol(int _ligne, int _col, bool _all)
        {
            int ret = -1;
            int k = 0;

            if (!_all) k = _ligne + 1;

            if (SodukoControls[_ligne, _col].Value == 0) return ret;

            for (int i = k; i < GridSize; i++)
            {
                if (i != _ligne && SodukoControls[i, _col].Value == SodukoControls[_ligne, _col].Value)
                {
                    ret = i;
                    break;
                }

            }
            return ret;

        }

        /// <summary>
        /// Builds a menu only for editable cells: a blank entry that clears the cell, then the
        /// digits 1 to 9. In Basic or Total mode, a digit already present in the same line, the
        /// other line or the box gets a check mark, and it is disabled when that copy is a clue.
        /// The position is saved for ChoiceClick and NotesClick.
        /// </summary>
        public void ShowPopup(int ligne, int col)
        {
            ContextMenu pop = new ContextMenu();
            bool checkinteractive = this.menuItemInteractiveTotal.Checked || this.menuItemInteractiveBasic.Checked;

            if (SodukoControls[ligne, col].Enabled)
            {
                // Index 0 is the blank entry; it is added first and skips every check.
                for (int i = 0; i < 10; i++)
                {
                    MenuItem it = new MenuItem();
                    it.Text = i.ToString();
                    it.Click += new EventHandler(this.ChoiceClick);

                    if (i == 0)
                    {
                        it.Text = "";
                        pop.MenuItems.Add(it);
                        continue;
                    }

                    if (checkinteractive)
                    {
                        for (int j = 0; j < GridSize; j++)
                        {
                            if (col != j && SodukoControls[ligne, j].Value == i)
                            {
                                // Enabled can only go from true to false here: any clue holding
                                // this digit disables the entry, and the loop then stops because
                                // nothing can enable it again.
                                it.Enabled = it.Enabled && SodukoControls[ligne, j].Enabled;
                                it.Checked = true;
                                if (!it.Enabled) break;
                            }
                        }

                        if (it.Enabled)
                        {
                            for (int j = 0; j < GridSize; j++)
                            {
                                if (ligne != j && SodukoControls[j, col].Value == i)
                                {
                                    it.Enabled = it.Enabled && SodukoControls[j, col].Enabled;
                                    it.Checked = true;
                                    if (!it.Enabled) break;
                                }
                            }
                        }
                        if (it.Enabled)
                        {
                            // A false first call means the digit sits somewhere else in the box.
                            // The second call counts only clues and so decides whether the entry
                            // stays usable.
                            if (!this.CheckRectangle(ligne, col, i, false))
                            {
                                it.Enabled = this.CheckRectangle(ligne, col, i, true);
                                it.Checked = true;
                            }
                        }
                    }
                    pop.MenuItems.Add(it);
                }
                ligneclick = ligne;
                colclick = col;

                MenuItem it2 = new MenuItem();
                it2.Text = "Notes";
                it2.Click += new EventHandler(this.NotesClick);
                pop.MenuItems.Add(it2);

                // Uses the first index as x, matching the layout in SodukoForm_Load, so the menu
                // opens at the clicked tile.
                pop.Show(this, new Point(ligne * sizeTile.Width, col * sizeTile.Height));
            }
        }
        /// <summary>
        /// Returns false if _value sits elsewhere in the 3x3 box, in a fixed clue only when _clues
        /// is true. Cells that share the line or the other line with the target are skipped,
        /// because ShowPopup has already checked those.
        /// Example: target (4,7) gives a box covering 3..5 by 6..8.
        /// </summary>
        private bool CheckRectangle(int ligne, int col, int _value, bool _clues)
        {
            int l = ligne / 3;
            int c = col / 3;
            for (int i = 3 * l; i < 3 * l + 3; i++)
            {
                for (int j = 3 * c; j < 3 * c + 3; j++)
                {
                    if (i != ligne && j != col)
                    {
                        // With _clues true, an editable cell holding the value is ignored, so only
                        // a clue can make the result false.
                        if (SodukoControls[i, j].Value == _value && !(_clues && SodukoControls[i, j].Enabled))
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Opens a second menu for the cell stored by ShowPopup, with a check on each digit found
        /// in its Annotations text. This path does not go through ChoiceClick, so ligneclick and
        /// colclick still hold the cell. The last Notes entry is disabled.
        /// </summary>
        public void NotesClick(Object Sender, EventArgs e)
        {
            ContextMenu pop = new ContextMenu();
            string strnotes = SodukoControls[ligneclick, colclick].Annotations;
            for (int i = 0; i < 10; i++)
            {
                MenuItem it = new MenuItem();
                it.Text = i.ToString();
                it.Click += new EventHandler(this.AnnotationClick);
                if (i == 0)
                {
                    it.Text = "";
                    pop.MenuItems.Add(it);
                    continue;
                }
                if (strnotes.IndexOf(i.ToString()) >= 0)
                {
                    it.Checked = true;
                }
                pop.MenuItems.Add(it);
            }
            MenuItem it2 = new MenuItem();
            it2.Text = "Notes";
            it2.Enabled = false;
            pop.MenuItems.Add(it2);

            pop.Show(this, new Point(ligneclick * sizeTile.Width, colclick * sizeTile.Height));

        }
        public void AnnotationClick(Object Sender, EventArgs e)
        {
            // Toggles the clicked digit, then rebuilds the annotation from every checked item in
            // the menu, in menu order and comma separated. With 2 and 5 checked the cell gets
            // "2,5"; unchecking the last digit leaves an empty string.
            MenuItem it = (MenuItem)Sender;
            ContextMenu pop = (ContextMenu)it.Parent;
            string strnot = "";
            if (it.Checked)
            {
                it.Checked = false;
            }
            else it.Checked = true;

            for (int i = 0; i < pop.MenuItems.Count; i++)
            {
                if (pop.MenuItems[i].Checked)
                {
                    if (strnot != "") strnot += ",";
                    strnot += pop.MenuItems[i].Text;
                }
            }

            SodukoControls[ligneclick, colclick].Annotations = strnot;
        }

        /// <summary>
        /// Writes the clicked digit to the cell stored by ShowPopup, or 0 for the blank entry.
        /// </summary>
        public void ChoiceClick(Object Sender, EventArgs e)
        {
            MenuItem it = (MenuItem)Sender;
            // Copied first because the inner finally resets the fields to -1 before the outer
            // catch runs, and the catch still needs the cell it must clear.
            int ligne = ligneclick, col = colclick;
            try
            {
                try
                {
                    if (it.Text == "") SodukoControls[ligneclick, colclick].Value = 0;
                    else
                    {
                        SodukoControls[ligneclick, colclick].Value = int.Parse(it.Text);
                        if (this.menuItemInteractiveTotal.Checked || this.menuItemInteractiveBasic.Checked)
                        {
                            SodukoControls[ligneclick, colclick].CheckDoublons();
                        }
                    }

                    if (this.menuItemInteractiveTotal.Checked)
                    {
                        // In Total mode the solver runs on the updated grid. The colour changes
                        // only when the result differs from the current colour, so Invalidate runs
                        // only when the colour changes.
                        SodukoSolver srs = new SodukoSolver(SodukoControls, true);
                        srs.LabelPrg = this.labelGuessing;
                        if (srs.Solve(true))
                        {
                            if (statusBrush.Color.Equals(Color.Red))
                            {
                                statusBrush.Color = Color.Blue;
                                this.Invalidate();
                            }
                        }
                        else if (statusBrush.Color.Equals(Color.Blue))
                        {
                            statusBrush.Color = Color.Red;
                            this.Invalidate();
                        }
                    }
                }
                finally
                {
                    // Marks that no cell is pending, whether or not the update threw.
                    ligneclick = -1;
                    colclick = -1;
                }
            }
            catch
            {
                SodukoControls[ligne, col].Value = 0;
            }
        }

        public void Actualizeaza_Lignes_Colonnes(int ligne, int col, int oldvalue, int newvalue)
        {
        }

        /// <summary>
        /// Adds the values along each first index, then along each second index, and expects 45
        /// each time. gasit turns false at the first line that differs, and the remaining lines are
        /// skipped. The message appears only when every line matched.
        /// </summary>
        public void VerificaSolutia()
        {
            bool gasit = true;

            for (int i = 0; i < GridSize; i++)
            {
                if (!gasit) break;
                int sum = 0;
                for (int j = 0; j < GridSize; j++)
                {
                    sum = sum + SodukoControls[i, j].Value;
                }
                if (sum != 1 + 2 + 3 + 4 + 5 + 6 + 7 + 8 + 9)
                    gasit = false;
            }

            for (int i = 0; i < GridSize; i++)
            {
                if (!gasit) break;
                int sum = 0;
                for (int j = 0; j < GridSize; j++)
                {
                    sum = sum + SodukoControls[j, i].Value;
                }
                if (sum != 1 + 2 + 3 + 4 + 5 + 6 + 7 + 8 + 9)
                    gasit = false;
            }


            if (gasit)
                MessageBox.Show("GREAT !");
        }


        /// <summary>
        /// Copies the solver's result back in the finally, so whatever state the solver reached is
        /// written to the cells even when Solve throws. The message box then shows the error text.
        /// </summary>
        public void MenuSolve(Object sender, EventArgs e)
        {
            try
            {
                SodukoSolver s1 = new SodukoSolver(SodukoControls, false);
                try
                {
                    s1.LabelPrg = this.labelGuessing;
                    s1.Solve(true);
                }
                finally
                {
                    s1.GetResult(ref SodukoControls);
                }
            }
            catch (Exception c)
            {
                MessageBox.Show(c.Message);
            }
        }

        /// <summary>
        /// Puzzle shown at start: 81 values that LoadFromArray reads row by row, with 0 for an
        /// empty cell.
        /// </summary>
        int[] pb1 = new int[]{
                          3,5,0,0,0,0,0,4,7,
                          6,0,4,0,0,0,8,0,2,
                          0,0,0,8,0,1,0,0,0,
                          0,7,0,0,3,0,0,1,0,
                          0,0,6,4,0,5,7,0,0,
                          0,8,0,0,2,0,0,3,0,
                          0,0,0,3,0,2,0,0,0,
                          1,0,3,0,0,0,2,0,5,
                          5,6,0,0,0,0,0,8,3
					  };

        /// <summary>
        /// Index j * GridSize + i reads pb1 row by row into grid[i, j], with i as the horizontal
        /// position. Clues become red, disabled cells, and empty cells stay green and editable.
        /// </summary>
        private void LoadFromArray(SodukoElement[,] grid)
        {
            for (int j = 0; j < GridSize; j++)
            {
                for (int i = 0; i < GridSize; i++)
                {
                    if (pb1[j * GridSize + i] != 0)
                    {
                        grid[i, j].Text = pb1[j * GridSize + i].ToString();
                        grid[i, j].Enabled = false;
                        grid[i, j].ForeColor = Color.Red;
                        grid[i, j].Value = System.Int32.Parse(grid[i, j].Text);
                    }
                    else
                    {
                        grid[i, j].Text = "";
                        grid[i, j].Enabled = true;
                        grid[i, j].ForeColor = Color.Green;
                    }
                }
            }
        }


        /// <summary>
        /// Opens the dialog in the program directory and clears the grid before loading. An empty
        /// file name falls back to okudos.xml there, the file MenuExit writes. Errors while loading
        /// the chosen file are swallowed, which leaves the grid reset.
        /// </summary>
        public void MenuLoad(Object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog openFileDialog1 = new OpenFileDialog();

                // Directory of the running program's first module, also used by MenuSave and
                // MenuExit.
                string curdir = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
                openFileDialog1.InitialDirectory = curdir;
                openFileDialog1.Filter = "xml files (*.xml)|*.xml|All files (*.*)|*.*";
                openFileDialog1.FilterIndex = 1;


                if (openFileDialog1.ShowDialog() != DialogResult.Cancel)
                {
                    XMLDataWriter xml = new XMLDataWriter();
                    this.ResetItems();
                    if (openFileDialog1.FileName == "")
                    {
                        xml.LoadData(curdir + "\\okudos.xml", SodukoControls);
                    }
                    else
                    {
                        try
                        {
                            xml.LoadData(openFileDialog1.FileName, SodukoControls);
                        }
                        catch
                        {
                        }
                    }
                }

            }
            catch (Exception c)
            {
                MessageBox.Show(c.Message);
            }
        }

        /// <summary>
        /// Loads okudos.xml from the program directory without a dialog, after clearing the grid.
        /// </summary>
        public void MenuLoadFile(Object sender, EventArgs e)
        {
            try
            {
                XMLDataWriter xml = new XMLDataWriter();
                this.ResetItems();
                xml.LoadData(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName) + "\\okudos.xml", SodukoControls);
            }
            catch (Exception c)
            {
                MessageBox.Show(c.Message);
            }
        }


        /// <summary>
        /// Empties every cell and unlocks all of them, so a puzzle can be typed in by hand.
        /// </summary>
        public void MenuCreateSol(Object sender, EventArgs e)
        {


            this.ResetItems();
        }

        /// <summary>
        /// Locks every filled cell as a clue, then opens the save dialog. The cells stay locked
        /// even if the dialog is cancelled.
        /// </summary>
        public void MenuSaveSol(Object sender, EventArgs e)
        {
            for (int i = 0; i < GridSize; i++)
            {
                for (int j = 0; j < GridSize; j++)
                {
                    if (SodukoControls[i, j].Value != 0)
                    {
                        SodukoControls[i, j].Enabled = false;
                    }
                }
            }
            this.MenuSave(sender, e);
        }

        /// <summary>
        /// Writes only when the dialog is confirmed with a nonempty file name.
        /// </summary>
        public void MenuSave(Object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();

            string curdir = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
            saveFileDialog1.InitialDirectory = curdir;
            saveFileDialog1.Filter = "xml files (*.xml)|*.xml|All files (*.*)|*.*";
            saveFileDialog1.FilterIndex = 1;
            if (saveFileDialog1.ShowDialog() != DialogResult.Cancel)
            {
                if (saveFileDialog1.FileName != "")
                {
                    this.SaveToFile(saveFileDialog1.FileName);
                }
            }
        }

        /// <summary>
        /// Errors from XMLDataWriter are shown in a message box and are not rethrown.
        /// </summary>
        public void SaveToFile(string filename)
        {
            try
            {
                XMLDataWriter xml = new XMLDataWriter();
                xml.FlushData(filename, SodukoControls);

            }
            catch (Exception c)
            {
                MessageBox.Show(c.Message);
            }
        }



        /// <summary>
        /// Saves the grid to okudos.xml in the program directory before exiting; MenuLoad and
        /// MenuLoadFile read this same file.
        /// </summary>
        public void MenuExit(Object sender, EventArgs e)
        {
            string curdir = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
            SaveToFile(curdir + "\\okudos.xml");
            Application.Exit();
        }
        #region Windows Form Designer generated code
		/// <summary>
		/// Builds the File and Help menus and binds most entries to the handlers below. It also
		/// creates the guessing label, which is passed to each solver as LabelPrg.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AldaLia.SodukoForm));
            this.Options = new System.Windows.Forms.MainMenu();
            this.menuItemFile = new System.Windows.Forms.MenuItem();
            this.menuItemExit = new System.Windows.Forms.MenuItem();
            this.menuItemSolve = new System.Windows.Forms.MenuItem();
            this.menuItemSeparatorSolve = new System.Windows.Forms.MenuItem();
            this.menuItemSave = new System.Windows.Forms.MenuItem();
            this.menuItemLoad = new System.Windows.Forms.MenuItem();
            this.menuItemSeparatorLoad = new System.Windows.Forms.MenuItem();
            this.menuItemSaveSol = new System.Windows.Forms.MenuItem();
            this.menuItemCreate = new System.Windows.Forms.MenuItem();
            this.menuItemSeparatorCreate = new System.Windows.Forms.MenuItem();
            this.menuItemRestart = new System.Windows.Forms.MenuItem();
            this.menuItemNew = new System.Windows.Forms.MenuItem();
            this.menuItemNewHard = new System.Windows.Forms.MenuItem();
            this.menuItemNewMedium = new System.Windows.Forms.MenuItem();
            this.menuItemNewEasy = new System.Windows.Forms.MenuItem();
            this.menuItemHelp = new System.Windows.Forms.MenuItem();
            this.menuItemBlocked = new System.Windows.Forms.MenuItem();
            this.menuItemHint = new System.Windows.Forms.MenuItem();
            this.menuItemRules = new System.Windows.Forms.MenuItem();
            this.menuItemInteractive = new System.Windows.Forms.MenuItem();
            this.menuItemSeparatorInteractive = new System.Windows.Forms.MenuItem();
            this.menuItemAbout = new System.Windows.Forms.MenuItem();
            this.labelGuessing = new System.Windows.Forms.Label();
            this.menuItemInteractiveBasic = new System.Windows.Forms.MenuItem();
            this.menuItemInteractiveTotal = new System.Windows.Forms.MenuItem();
            // 
            // Options
            // 
            this.Options.MenuItems.Add(this.menuItemFile);
            this.Options.MenuItems.Add(this.menuItemHelp);
            // 
            // menuItemFile
            // 
            this.menuItemFile.MenuItems.Add(this.menuItemExit);
            this.menuItemFile.MenuItems.Add(this.menuItemSolve);
            this.menuItemFile.MenuItems.Add(this.menuItemSeparatorSolve);
            this.menuItemFile.MenuItems.Add(this.menuItemSave);
            this.menuItemFile.MenuItems.Add(this.menuItemLoad);
            this.menuItemFile.MenuItems.Add(this.menuItemSeparatorLoad);
            this.menuItemFile.MenuItems.Add(this.menuItemSaveSol);
            this.menuItemFile.MenuItems.Add(this.menuItemCreate);
            this.menuItemFile.MenuItems.Add(this.menuItemSeparatorCreate);
            this.menuItemFile.MenuItems.Add(this.menuItemRestart);
            this.menuItemFile.MenuItems.Add(this.menuItemNew);
            this.menuItemFile.Text = "File";
            // 
            // menuItemExit
            // 
            this.menuItemExit.Text = "Exit";
            this.menuItemExit.Click += new System.EventHandler(this.MenuExit);
            // 
            // menuItemSolve
            // 
            this.menuItemSolve.Text = "Solve";
            this.menuItemSolve.Click += new System.EventHandler(this.menuItemSolve_Click);
            // 
            // menuItemSeparatorSolve
            // 
            this.menuItemSeparatorSolve.Text = "-";
            this.menuItemSeparatorSolve.Click += new System.EventHandler(this.MenuSolve);
            // 
            // menuItemSave
            // 
            this.menuItemSave.Text = "Save";
            this.menuItemSave.Click += new System.EventHandler(this.MenuSave);
            // 
            // menuItemLoad
            // 
            this.menuItemLoad.Text = "Load";
            this.menuItemLoad.Click += new System.EventHandler(this.MenuLoad);
            // 
            // menuItemSeparatorLoad
            // 
            this.menuItemSeparatorLoad.Text = "-";
            // 
            // menuItemSaveSol
            // 
            this.menuItemSaveSol.Text = "Save Sol";
            this.menuItemSaveSol.Click += new System.EventHandler(this.MenuSaveSol);
            // 
            // menuItemCreate
            // 
            this.menuItemCreate.Text = "Create";
            this.menuItemCreate.Click += new System.EventHandler(this.MenuCreateSol);
            // 
            // menuItemSeparatorCreate
            // 
            this.menuItemSeparatorCreate.Text = "-";
            // 
            // menuItemRestart
            // 
            this.menuItemRestart.Text = "Restart";
            this.menuItemRestart.Click += new System.EventHandler(this.menuItemRestart_Click);
            // 
            // menuItemNew
            // 
            this.menuItemNew.MenuItems.Add(this.menuItemNewHard);
            this.menuItemNew.MenuItems.Add(this.menuItemNewMedium);
            this.menuItemNew.MenuItems.Add(this.menuItemNewEasy);
            this.menuItemNew.Text = "New";
            // 
            // menuItemNewHard
            // 
            this.menuItemNewHard.Text = "Hard";
            this.menuItemNewHard.Click += new System.EventHandler(this.menuItemNewHard_Click);
            // 
            // menuItemNewMedium
            // 
            this.menuItemNewMedium.Text = "Medium";
            this.menuItemNewMedium.Click += new System.EventHandler(this.menuItemNewMedium_Click);
            // 
            // menuItemNewEasy
            // 
            this.menuItemNewEasy.Text = "Easy";
            this.menuItemNewEasy.Click += new System.EventHandler(this.menuItemNewEasy_Click);
            // 
            // menuItemHelp
            // 
            this.menuItemHelp.MenuItems.Add(this.menuItemBlocked);
            this.menuItemHelp.MenuItems.Add(this.menuItemHint);
            this.menuItemHelp.MenuItems.Add(this.menuItemRules);
            this.menuItemHelp.MenuItems.Add(this.menuItemInteractive);
            this.menuItemHelp.MenuItems.Add(this.menuItemSeparatorInteractive);
            this.menuItemHelp.MenuItems.Add(this.menuItemAbout);
            this.menuItemHelp.Text = "Help";
            // 
            // menuItemBlocked
            // 
            this.menuItemBlocked.Text = "Blocked";
            this.menuItemBlocked.Click += new System.EventHandler(this.menuItemBlocked_Click);
            // 
            // menuItemHint
            // 
            this.menuItemHint.Text = "Hint";
            this.menuItemHint.Click += new System.EventHandler(this.menuItemHint_Click);
            // 
            // menuItemRules
            // 
            this.menuItemRules.Text = "Rules";
            this.menuItemRules.Click += new System.EventHandler(this.menuItemRules_Click);
            // 
            // menuItemInteractive
            // 
            this.menuItemInteractive.MenuItems.Add(this.menuItemInteractiveBasic);
            this.menuItemInteractive.MenuItems.Add(this.menuItemInteractiveTotal);
            this.menuItemInteractive.Text = "Interactive";
            this.menuItemInteractive.Click += new System.EventHandler(this.menuItemInteractiveTotal_Click);
            // 
            // menuItemSeparatorInteractive
            // 
            this.menuItemSeparatorInteractive.Text = "-";
            // 
            // menuItemAbout
            // 
            this.menuItemAbout.Text = "About";
            this.menuItemAbout.Click += new System.EventHandler(this.menuItemAbout_Click);
            // 
            // labelGuessing
            // 
            this.labelGuessing.Location = new System.Drawing.Point(88, 256);
            this.labelGuessing.Size = new System.Drawing.Size(72, 16);
            this.labelGuessing.Text = "GUESSING...";
            // 
            // menuItemInteractiveBasic
            // 
            this.menuItemInteractiveBasic.Text = "Basic";
            this.menuItemInteractiveBasic.Click += new System.EventHandler(this.menuItemInteractiveBasic_Click);
            // 
            // menuItemInteractiveTotal
            // 
            this.menuItemInteractiveTotal.Text = "Total";
            this.menuItemInteractiveTotal.Click += new System.EventHandler(this.menuItemInteractiveTotal_Click);
            // 
            // SodukoForm
            // 
            this.ClientSize = new System.Drawing.Size(250, 296);
            this.Controls.Add(this.labelGuessing);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Menu = this.Options;
            this.Load += new System.EventHandler(this.SodukoForm_Load);

        }


        /// <summary>
        /// Declared after GridSize so the static grid size is known when this initializer runs.
        /// </summary>
        private SodukoElement[,] SodukoControls = new SodukoElement[GridSize,GridSize];


		#endregion

        #region Prg

        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.Run(new SodukoForm());
        }


        /// <summary>
        /// Needs the cells created in SodukoForm_Load. Every cell becomes empty, unannotated and
        /// editable, so clues are unlocked as well.
        /// </summary>
        public void ResetItems()
        {
            for (int i = 0; i < GridSize; i++)
            {
                for (int j = 0; j < GridSize; j++)
                {
                    SodukoControls[i, j].Value = 0;
                    SodukoControls[i, j].Annotations = "";
                    SodukoControls[i, j].Enabled = true;
                }
            }
        }

        #endregion

        /// <summary>
        /// -1 means no cell is pending. ShowPopup sets these fields and ChoiceClick resets them.
        /// </summary>
        private int ligneclick = -1;
        private int colclick = -1;

        private void menuItemSolve_Click(object sender, EventArgs e)
        {
            this.MenuSolve(sender, e);
        }

        /// <summary>
        /// Builds a new puzzle in three steps: random seeds, a full solution, then cells emptied
        /// according to the level (1 easy, 2 medium, anything else hard).
        /// </summary>
        private void MenuNew(int level)
        {
            int numempty;
            Random rnd = new Random();
            SodukoSolver s1;
            do
            {
                this.ResetItems();
                for (int i = 0; i < 9; i++)
                {
                    // rnd.Next(0, 4) gives 0 to 3 and the inner loop starts at 1, so each box gets
                    // 0 to 2 seeds. Each seed keeps drawing a random digit and position until
                    // ValueOK accepts one.
                    int nbval = rnd.Next(0, 4);
                    for (int j = 1; j < nbval; j++)
                    {
                        int val = 0;
                        int pos = 0;
                        do
                        {
                            val = rnd.Next(1, 10);
                            pos = rnd.Next(0, 9);
                        } while (!ValueOK(i, val, pos));
                    }
                }


                // Guessing is capped at 300 and UseUniques is turned off. If Solve fails, the
                // whole grid is reseeded from scratch.
                s1 = new SodukoSolver(SodukoControls, false);
                s1.LabelPrg = this.labelGuessing;
                s1.MaximLevelGuess = 300;
                s1.UseUniques = false;
            } while (!s1.Solve(true));
            // Copies the solved grid back, so every cell holds a value before any cell is emptied.
            s1.GetResult(ref SodukoControls);

            switch (level)
            {
                case 1:
                    // Upper bounds are exclusive, giving 40 to 44 cells to empty for easy, 46 to
                    // 48 for medium and 50 to 57 for hard.
                    numempty = rnd.Next(40, 45);
                    break;
                case 2:
                    numempty = rnd.Next(46, 49);
                    break;
                default:
                    numempty = rnd.Next(50, 58);
                    break;
            }

            this.CreateEmptyCells(numempty);

            // Runs up to four passes (cpt 0 to 3). A failed Solve(false) swaps an emptied pair for
            // another through VacateAnotherPairOfCells. Only level 1 stops early on success; other
            // levels always make four passes.
            int cpt = 0;
            bool ok = false;
            do
            {
                s1 = new SodukoSolver(SodukoControls, false);
                s1.LabelPrg = this.labelGuessing;
                s1.MaximLevelGuess = 300;
                s1.UseUniques = false;
                if (s1.Solve(false))
                {
                    if (level == 1) ok = true;
                }
                else
                    this.VacateAnotherPairOfCells();

                cpt++;
            } while (cpt <= 3 && !ok);

            // Annotations held the removed digits for VacateAnotherPairOfCells and are cleared
            // here. Every remaining value becomes a locked clue.
            for (int i = 0; i < GridSize; i++)
            {
                for (int j = 0; j < GridSize; j++)
                {
                    SodukoControls[i, j].Annotations = "";
                    if (SodukoControls[i, j].Value != 0)
                    {
                        SodukoControls[i, j].Enabled = false;
                    }
                    else { SodukoControls[i, j].Enabled = true; }         
                }
            }

        }
        

        /// <summary>
        /// Empties random filled cells together with their point mirror (8 - ligne, 8 - col) and
        /// saves each old value in Annotations so it can be restored later. Each hit counts 2, so
        /// with nbcels 43 the loop stops after 22 hits. The centre (4,4) is its own mirror, so that
        /// hit empties one cell but still counts 2.
        /// </summary>
        private void CreateEmptyCells(int nbcels)
        {
            Random rnd=   new Random();
            int ligne, col;
            int cpt = 0;
            do
            {
                ligne = rnd.Next(0,9);
                col = rnd.Next(0, 9);
                // Draws that land on an empty cell are skipped and the loop draws again.
                if (this.SodukoControls[ligne , col].Value != 0)
                {
                    this.SodukoControls[ligne, col].Annotations = this.SodukoControls[ligne, col].Value.ToString();
                    this.SodukoControls[8 - ligne, 8 - col].Annotations = this.SodukoControls[8 - ligne, 8 - col].Value.ToString();
                    this.SodukoControls[ligne, col].Value = 0;
                    this.SodukoControls[ligne, col].Enabled = true;
                    this.SodukoControls[8 - ligne, 8 - col].Value = 0;
                    this.SodukoControls[8 - ligne, 8 - col].Enabled = true;
                    cpt += 2;
                    if (cpt >= nbcels) break;
                }
            } while (true);
        }

        /// <summary>
        /// Refills a random empty cell and its mirror from their Annotations, then empties a random
        /// filled cell and its mirror, storing their values. The number of empty cells stays the
        /// same. Relies on the Annotations written by CreateEmptyCells.
        /// </summary>
        private void VacateAnotherPairOfCells()
        {
            int ligne, col;
            Random rnd = new Random();
            do
            {
                ligne = rnd.Next(0, 9);
                col = rnd.Next(0, 9);
            } while (this.SodukoControls[ligne, col].Value != 0);

            int xligne, xcol;

            do
            {
                xligne = rnd.Next(0, 9);
                xcol = rnd.Next(0, 9);
            } while (this.SodukoControls[xligne, xcol].Value == 0);

            //setting the empty cells on ..
            this.SodukoControls[ligne, col].Value = System.Int32.Parse(this.SodukoControls[ligne, col].Annotations);
            this.SodukoControls[8-ligne, 8-col].Value = System.Int32.Parse(this.SodukoControls[8-ligne, 8-col].Annotations);

            //setting the existing cell off ..
            this.SodukoControls[xligne,xcol].Annotations = this.SodukoControls[xligne, xcol].Value.ToString();
            this.SodukoControls[8 - xligne, 8 - xcol].Annotations = this.SodukoControls[8 - xligne, 8 - xcol].Value.ToString();
            this.SodukoControls[xligne, xcol].Value = 0;
            this.SodukoControls[xligne, xcol].Enabled = true;
            this.SodukoControls[8 - xligne, 8 - xcol].Value = 0;
            this.SodukoControls[8 - xligne, 8 - xcol].Enabled = true;

        }

        /// <summary>
        /// Tries to place _value at position _pos (0 to 8) inside box _sqareno (0 to 8). _sqareno /
        /// 3 picks the band on the first index and % 3 the band on the second. Example: _sqareno 5
        /// and _pos 7 give cell (3 + 2, 6 + 1) = (5, 7). A value already in the box is rejected.
        /// Otherwise the value is written, both lines are checked with _all true, and the write is
        /// undone on a repeat. On success the cell is locked.
        /// </summary>
        private bool ValueOK(int _sqareno, int _value, int _pos)
        {
            int lcolonne = _sqareno / 3;
            int lligne = _sqareno % 3;

            for (int i = 3 * lcolonne; i < 3 * lcolonne + 3; i++)
            {
                for (int j = 3 * lligne; j < 3 * lligne + 3; j++)
                {
                    if (this.SodukoControls[i, j].Value == _value)
                    {
                        return false;
                    }
                }
            }
            this.SodukoControls[3 * lcolonne + _pos / 3, 3 * lligne + _pos % 3].Value = _value;
            if (this.CheckForDoublesCol(3 * lcolonne + _pos / 3, 3 * lligne + _pos % 3, true) != -1)
            {
                this.SodukoControls[3 * lcolonne + _pos / 3, 3 * lligne + _pos % 3].Value = 0;
                return false;
            }
            if (this.CheckForDoublesLigne(3 * lcolonne + _pos / 3, 3 * lligne + _pos % 3, true) != -1)
            {
                this.SodukoControls[3 * lcolonne + _pos / 3, 3 * lligne + _pos % 3].Value = 0;
                return false;
            }
            this.SodukoControls[3 * lcolonne + _pos / 3, 3 * lligne + _pos % 3].Enabled = false;
            return true;
        }

        private void menuItemAbout_Click(object sender, EventArgs e)
        {
            MessageBox.Show("Made by Author :)  \nauthor@mail.example\nhttp:\\\\puzzles.example");
        }

        /// <summary>
        /// Clears values and notes only in editable cells, so the clues of the current puzzle stay.
        /// </summary>
        private void menuItemRestart_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < GridSize; i++)
            {
                for (int j = 0; j < GridSize; j++)
                {
                    if (SodukoControls[i, j].Enabled)
                    {
                        SodukoControls[i, j].Value = 0;
                        SodukoControls[i, j].Annotations = "";
                    }
                }
            }
        }

        /// <summary>
        /// Copies the solver's grid back only when EliminateUniqueChoices reports true.
        /// </summary>
        private void menuItemHint_Click(object sender, EventArgs e)
        {

            SodukoSolver srs = new SodukoSolver(SodukoControls, true);
            srs.LabelPrg = this.labelGuessing;
            if (srs.EliminateUniqueChoices())
            {
                srs.GetResult(ref SodukoControls);
            }

            else MessageBox.Show("No hint for the moment...");


        }

        /// <summary>
        /// Reports whether Solve(true) succeeds from the current grid. GetResult is not called, so
        /// this handler writes nothing back itself.
        /// </summary>
        private void menuItemBlocked_Click(object sender, EventArgs e)
        {
            SodukoSolver srs = new SodukoSolver(SodukoControls, true);
            srs.LabelPrg = this.labelGuessing;
            if (srs.Solve(true))
            {
                MessageBox.Show("Not blocked");
            }
            else MessageBox.Show("Blocked");
        }

        private void menuItemRules_Click(object sender, EventArgs e)
        {
            MessageBox.Show("The rules are simple :\n Each row, column and 3*3 grid must contain the digits 1 to 9.");
        }

        /// <summary>
        /// Toggles Total mode. Switching it on checks the grid at once and sets the colour, blue on
        /// success and red on failure; switching it off leaves the colour as it was.
        /// </summary>
        private void menuItemInteractiveTotal_Click(object sender, EventArgs e)
        {
            this.menuItemInteractiveTotal.Checked = !this.menuItemInteractiveTotal.Checked;
            if (this.menuItemInteractiveTotal.Checked)
            {
                SodukoSolver srs = new SodukoSolver(SodukoControls, true);
                srs.LabelPrg = this.labelGuessing;
                if (srs.Solve(true))
                {
                    statusBrush.Color = Color.Blue;
                    this.Invalidate();
                }
                else
                {
                    statusBrush.Color = Color.Red;
                    this.Invalidate();
                }
            }
        }



        /// <summary>
        /// Lays the cells out with the first index as the x offset, straight on the form, since
        /// each cell casts its Parent to SodukoForm; 9 tiles of 27 leave the status colour showing.
        /// </summary>
        private void SodukoForm_Load(object sender, EventArgs e)
        {
            sizeTile = new Size(27, 27);
            for (int i = 0; i < GridSize; i++)
            {
                for (int j = 0; j < GridSize; j++)
                {
                    SodukoControls[i, j] = new SodukoElement(i, j);
                    SodukoControls[i, j].Location = new Point(i * sizeTile.Width, j * sizeTile.Height);
                    SodukoControls[i, j].Size = sizeTile;
                    this.Controls.Add(SodukoControls[i, j]);
                }
            }
            // Must run after every cell exists, because it writes to each of them.
            LoadFromArray(SodukoControls);
        }

        private void menuItemNewEasy_Click(object sender, EventArgs e)
        {
            this.MenuNew(1);
        }

        private void menuItemNewMedium_Click(object sender, EventArgs e)
        {
            this.MenuNew(2);
        }

        private void menuItemNewHard_Click(object sender, EventArgs e)
        {
            this.MenuNew(3);
        }

        /// <summary>
        /// Only flips the check mark; ShowPopup and ChoiceClick read it to decide how they behave.
        /// </summary>
        private void menuItemInteractiveBasic_Click(object sender, EventArgs e)
        {
            this.menuItemInteractiveBasic.Checked = !this.menuItemInteractiveBasic.Checked;
        }


	}
}
