/*
 * Solves a 9x9 grid by refreshing candidates and then searching depth-first with guesses. The
 * constructor copies the caller's grid, transposed, into a matrix of units and marks givens with
 * guess level -1. MAJMatrixPosib then rebuilds each non-given cell's candidate flags from its row,
 * column and 3x3 box. Solve alternates that refresh with filling digits that only one cell of a
 * line can take, then hands the cell with fewest candidates to Guess. Guess recurses on further
 * cells and undoes a failed branch by clearing every cell whose level is above the guessing
 * cell's; CurrentGuessLevel is the shared counter tying each filled cell to the branch that made
 * it.
 */
using System;
using System.Windows.Forms;

namespace AldaLia
{
    partial class SodukoSolver
    {
        /// <summary>
        /// Indexed [line, column] by the solver, which is the transpose of the caller's [y, x]
        /// element array; every method here reads it that way.
        /// </summary>
        private SodukoUnit[,] matrix;

        public Label LabelPrg;

        /// <summary>
        /// Swallows any exception from updating the label, including one from a null LabelPrg, so
        /// progress reporting cannot stop the search.
        /// </summary>
        private void SetLabel(string text)
        {
            try { LabelPrg.Text = text; }
            catch { }
        }
        /// <summary>
        /// Replaced in the constructor by the size of the input, but CheckRectangle and IsSolved
        /// work in 3x3 boxes and nine of them, so only 9x9 input fits.
        /// </summary>
        private int DIMENSION = 9;

        /// <summary>
        /// Starts at -1 so the first Guess call gets level 0; it only ever grows, so each level
        /// number is used once across the whole search.
        /// </summary>
        private int CurrentGuessLevel = -1;

        /// <summary>
        /// Compared with the level counter, which rises once or twice per Guess call and never
        /// falls, so it bounds the total guessing of a run rather than only its depth.
        /// </summary>
        public int MaximLevelGuess = 50000;

        /// <summary>
        /// Controls unique filling inside Guess and the label text in Solve; the first propagation
        /// pass in Solve runs regardless.
        /// </summary>
        public bool UseUniques = true;

        /// <summary>
        /// Counts the Solve calls that reached the guessing step.
        /// </summary>
        public int nbGuesses = 0;

        public SodukoSolver(SodukoElement[,] _original, Boolean all)
        {
            /* Load original */
            DIMENSION = _original.GetUpperBound(0) + 1;
            matrix = new SodukoUnit[DIMENSION, DIMENSION];
            for (int posx = 0; posx < DIMENSION; posx++)
            {
                for (int posy = 0; posy < DIMENSION; posy++)
                {
                    SodukoUnit u = new SodukoUnit();
                    u.parent = this;
                    u.Ligne = posx;
                    u.Col = posy;
                    // With all set, every nonzero input becomes a given; otherwise only disabled
                    // elements do, and values in enabled elements are dropped so the solver starts
                    // them empty.
                    if ((all && _original[posy, posx].Value != 0) || !_original[posy, posx].Enabled)
                    {
                        u.ValueFixed = _original[posy, posx].Value;
                        // Level -1 keeps the cell out of candidate refresh and out of every undo
                        // by EffaceGuessedForLevel, whose argument is always at least 1.
                        u.LevelGuessed = -1;
                    }
                    else
                        u.ValueFixed = 0;
                    matrix[posx, posy] = u;
                }
            }

            /* Make 9 choices for each case */
            MAJMatrixPosib();
        }

        /// <summary>
        /// Run after any change, since fills only set Value and leave the neighbours' flags stale.
        /// </summary>
        private void MAJMatrixPosib()
        {
            for (int colone = 0; colone < DIMENSION; colone++)
                for (int ligne = 0; ligne < DIMENSION; ligne++)
                    MAJListePosibilities(colone, ligne);
        }

        /// <summary>
        /// Returns through ligne and col the first empty cell with the fewest candidates, scanning
        /// line by line; ties keep the earlier cell because the compare is strict, and cells with
        /// zero candidates are skipped. E.g. counts 3 at (0,2) and 2 at (4,1) select (4,1).
        /// </summary>
        private bool GetMatrixMinPOssiblities(ref int ligne, ref int col)
        {
            // get the minimum of possibilities
            int Mini = 50;
            ligne = -1; col = -1;

            for (int X = 0; X < DIMENSION; X++)
            {
                for (int Y = 0; Y < DIMENSION; Y++)
                {
                    if (matrix[X, Y].Value == 0)
                    {
                        if ((matrix[X, Y].NbPosibilities != 0) && (Mini > matrix[X, Y].NbPosibilities))
                        {
                            Mini = matrix[X, Y].NbPosibilities;
                            ligne = X; col = Y;
                        }
                    }
                }
            }

            // 50 exceeds any real count, so if it is unchanged no empty cell had a candidate and
            // ligne and col stay -1.
            if (Mini == 50)
                return false;
            else
                return true;
        }


        /// <summary>
        /// Along each line (first index fixed), a digit that only one empty cell can still take is
        /// written there. Returns false when nothing was filled.
        /// </summary>
        private bool EliminateUniqueForLine()
        {
            return EliminateUniqueAlong(true);
        }

        /// <summary>
        /// Same pass as EliminateUniqueForLine, along the second index.
        /// </summary>
        private bool EliminateUniqueForCol()
        {
            return EliminateUniqueAlong(false);
        }

        /// <summary>
        /// The pass ends at the first fill, so the caller refreshes the candidates before the next
        /// one. The cell takes the current guess level, so a failed guess undoes it.
        /// </summary>
        private bool EliminateUniqueAlong(bool ligne)
        {
            for (int index = 0; index < DIMENSION; index++)
                for (int valeur = 0; valeur < DIMENSION; valeur++)
                {
                    int nb = 0;
                    SodukoUnit found = null;
                    for (int pos = 0; pos < DIMENSION; pos++)
                    {
                        SodukoUnit u = ligne ? matrix[index, pos] : matrix[pos, index];
                        if (u.Value == 0 && u.ExistValue[valeur] != 0)
                        {
                            nb++;
                            found = u;
                        }
                    }
                    if (nb == 1)
                    {
                        found.Value = valeur + 1;
                        found.LevelGuessed = CurrentGuessLevel;
                        return true;
                    }
                }
            return false;
        }

        private bool EliminateUniqueForRectangle()
        {
            return false;
        }

        public bool EliminateUniqueChoices()
        {
            // Short-circuits, so the column pass runs only when the line pass filled nothing.
            return EliminateUniqueForLine() || EliminateUniqueForCol() || EliminateUniqueForRectangle();
        }


        /* Method to update the values in the matrix */
        private void CheckRectangle(int ligne, int col)
        {
            /* Find numbers of 3 subrectangle */
            int D1 = ligne / 3;
            int D2 = col / 3;

            /* Set this list of possibilities */
            for (int X = D1 * 3; X < (D1 * 3 + 3); X++)
                for (int Y = D2 * 3; Y < (D2 * 3 + 3); Y++)
                {
                    // Clears the flag of each digit already placed in the box, the cell's own
                    // value included.
                    if (matrix[X, Y].Value != 0)
                        matrix[ligne, col].ExistValue[matrix[X, Y].Value - 1] = 0;
                }
        }

        /// <summary>
        /// Rebuilds one cell's flags from scratch: all digits allowed, then those already tried at
        /// this cell removed, then those present in its box, column and line. Givens keep their
        /// flags untouched.
        /// </summary>
        public void MAJListePosibilities(int ligne, int col)
        {
            /* Check subrectangle after a user selection... checked in guess too */
            if (matrix[ligne, col].LevelGuessed != -1)
            {
                for (int valeur = 0; valeur < DIMENSION; valeur++)
                {
                    matrix[ligne, col].ExistValue[valeur] = 1;
                }

                for (int valeur = 0; valeur < DIMENSION; valeur++)
                    if (matrix[ligne, col].AlreadyGuessed[valeur] != 1)
                        matrix[ligne, col].ExistValue[valeur] = 0;

                CheckRectangle(ligne, col);

                // The cell's own line and column include itself, so a filled cell loses its own
                // digit as a candidate.
                for (int valeur = 0; valeur < DIMENSION; valeur++)
                {
                    if (matrix[valeur, col].Value != 0)
                    {
                        matrix[ligne, col].ExistValue[matrix[valeur, col].Value - 1] = 0;
                    }

                    if (matrix[ligne, valeur].Value != 0)
                    {
                        matrix[ligne, col].ExistValue[matrix[ligne, valeur].Value - 1] = 0;
                    }
                }

                // The count is the number of set flags, e.g. flags 1,0,1,0,0,0,0,0,1 give 3.
                matrix[ligne, col].NbPosibilities = 0;

                for (int valeur = 0; valeur < DIMENSION; valeur++)
                {
                    matrix[ligne, col].NbPosibilities += matrix[ligne, col].ExistValue[valeur];
                }
            }
        }

        /// <summary>
        /// Returns false as soon as an empty cell has no candidate left, true otherwise; Guess
        /// treats false as a dead branch.
        /// </summary>
        private bool Blocked()
        {
            for (int colone = 0; colone < DIMENSION; colone++)
                for (int ligne = 0; ligne < DIMENSION; ligne++)
                    if (matrix[colone, ligne].Value == 0 && matrix[colone, ligne].NbPosibilities == 0)
                        return false;

            return true;
        }

        /// <summary>
        /// Requires every cell filled and each line, column and 3x3 box to sum to 45.
        /// </summary>
        private bool IsSolved()
        {
            int total;

            /* Check number in the rectangle line and column 45 */
            for (int boucle = 0; boucle < DIMENSION; boucle++)
            {
                /* Check line */
                total = 0;
                for (int index = 0; index < DIMENSION; index++)
                {
                    if (matrix[boucle, index].Value == 0)
                        return false;
                    else
                        total += matrix[boucle, index].Value;
                }

                if (total != 45)
                    return false;

                /* Check Column */
                total = 0;
                for (int index = 0; index < DIMENSION; index++)
                {
                    if (matrix[index, boucle].Value == 0)
                        return false;
                    else
                        total += matrix[index, boucle].Value;
                }

                if (total != 45)
                    return false;
            }

            /* Check rectangle 3*3 */
            for (int boucle = 0; boucle < 9; boucle++)
            {
                total = 0;
                int X = ((boucle < 3) ? 0 : ((boucle < 6) ? 1 : 2));
                int Y = ((boucle % 3) == 0 ? 0 : ((boucle % 3) == 1 ? 1 : 2));
                for (int ligne = 0; ligne < 3; ligne++)
                    for (int col = 0; col < 3; col++)
                        total += matrix[3 * X + ligne, 3 * Y + col].Value;
                if (total != 45)
                    return false;
            }

            return true;
        }
        /// <summary>
        /// Undoes every cell filled at the given level or deeper; setting LevelGuessed to 0 also
        /// forgets the digits tried there, so they become candidates again.
        /// </summary>
        private void EffaceGuessedForLevel(int level)
        {
            for (int ligne = 0; ligne < DIMENSION; ligne++)
                for (int col = 0; col < DIMENSION; col++)
                    if (matrix[ligne, col].LevelGuessed >= level)
                    {
                        matrix[ligne, col].LevelGuessed = 0;
                        matrix[ligne, col].Value = 0;
                    }
        }

        /// <summary>
        /// Places a guess at the given cell, propagates, and searches deeper; returns false when
        /// the level cap is passed or the cell has no candidate left.
        /// </summary>
        private bool Guess(int ligne, int col)
        {
            bool sorti = true;
            CurrentGuessLevel++;
            SetLabel("Guessing..." + CurrentGuessLevel.ToString());
            if (CurrentGuessLevel > MaximLevelGuess)
                return false;
            if (!matrix[ligne, col].Guess())
                return false;

            // Marks the cell before the counter moves again, so cells filled below get higher
            // levels and can be undone without touching it.
            matrix[ligne, col].LevelGuessed = CurrentGuessLevel;

            // This second increment gives unique fills made after the guess a level above the
            // cell's own.
            CurrentGuessLevel++;
            do
            {
                MAJMatrixPosib();
            } while (UseUniques && EliminateUniqueChoices());

            // A cell left with no candidate means this digit failed: deeper fills are undone and
            // the call recurses on the same cell, whose tried digit is now excluded.
            if (!Blocked())
            {
                EffaceGuessedForLevel(matrix[ligne, col].LevelGuessed + 1);
                MAJMatrixPosib();
                return Guess(ligne, col);
            }

            int ligne1 = -1; int col1 = -1;

            // Tries deeper guesses; each time one fails, everything below this cell is undone and
            // the cell moves to its next untried digit, so the candidates are refreshed for it.
            do
            {
                if (CurrentGuessLevel > MaximLevelGuess)
                    break;
                MAJMatrixPosib();
                /* Get the minimal number of possibilities to guess */
                GetMatrixMinPOssiblities(ref ligne1, ref col1);
                // No empty cell has a candidate, which covers both a full grid and a stuck one.
                if (ligne1 == -1 || col1 == -1)
                    break;
                sorti = Guess(ligne1, col1);
                if (!sorti)
                {
                    // Clears all fills below this cell's level, including those made by the failed
                    // deeper call.
                    EffaceGuessedForLevel(matrix[ligne, col].LevelGuessed + 1);
                }
                MAJMatrixPosib();
            } while (matrix[ligne, col].Guess());

            if (IsSolved())
                return true;

            // The deeper search failed, so this cell is emptied; level 0 also resets its tried
            // digits for a later branch.
            if (!sorti)
            {
                matrix[ligne, col].Value = 0;
                matrix[ligne, col].LevelGuessed = 0;
            }

            return sorti;
        }

        /// <summary>
        /// Runs propagation until nothing more fills, then, if UseGuess is set, hands the
        /// fewest-candidate cell to Guess; the result is whether the grid ends solved.
        /// </summary>
        public bool Solve(bool UseGuess)
        {
            if (IsSolved())
                return true;
            int minimalposibilityligne = -1;
            int minimalposibilitycol = -1;


            do
            {
                MAJMatrixPosib();
            } while (EliminateUniqueChoices());

            if (IsSolved())
                return true;
            /* Get the minimal number of possibilities to guess */
            if (!GetMatrixMinPOssiblities(ref minimalposibilityligne, ref minimalposibilitycol))
            {
                // No empty cell with a candidate remains and the grid is not solved, so it is
                // stuck.
                return false;
            }

            if (minimalposibilityligne == -1 || minimalposibilitycol == -1)
            {
                return false;
            }
            if (IsSolved())
                return true;

            if (UseGuess)
            {
                if (UseUniques)
                    SetLabel("Guessing...");
                nbGuesses++;
                Guess(minimalposibilityligne, minimalposibilitycol);
            }

            return IsSolved();
        }

        /* Get the result matrix */
        public Boolean GetResult(ref SodukoElement[,] original)
        {
            // Writes back transposed, since matrix[a, b] pairs with original[b, a].
            for (int colone = 0; colone < DIMENSION; colone++)
                for (int ligne = 0; ligne < DIMENSION; ligne++)
                    original[ligne, colone].Value = matrix[colone, ligne].Value;

            return IsSolved();
        }

        /* Set the result matrix for a simple */
        public void SetResult(SodukoElement[,] original)
        {
            /* Load original */
            for (int posx = 0; posx < DIMENSION; posx++)
            {
                for (int posy = 0; posy < DIMENSION; posy++)
                {
                    // Fresh units reset all guess levels and tried digits; every nonzero value
                    // becomes a given and no candidates are computed here. Needs matrix already
                    // allocated by the constructor at the same DIMENSION.
                    SodukoUnit u = new SodukoUnit();
                    u.parent = this;
                    u.Ligne = posx;
                    u.Col = posy;
                    if (original[posy, posx].Value != 0)
                    {
                        u.ValueFixed = original[posy, posx].Value;
                        u.LevelGuessed = -1;
                    }
                    else
                        u.ValueFixed = 0;
                    matrix[posx, posy] = u;
                    // Value writes ValueGuessed, and ValueFixed is then set again, so an input
                    // value is held in both fields.
                    matrix[posx, posy].Value = original[posy, posx].Value;
                    matrix[posx, posy].ValueFixed = original[posy, posx].Value;
                }
            }
        }


    }


}
