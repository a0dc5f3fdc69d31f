/*
 * Holds one grid cell: its candidate flags, the digits already tried there, and a value that is
 * either a given or a guess. Guess picks an allowed digit and records it as tried, and the
 * LevelGuessed setter wipes that record when the solver resets the cell to level 0.
 */
using System;

namespace AldaLia
{
    class SodukoUnit
    {
        /// <summary>
        /// One flag per digit at index d-1; 1 means digit d is still allowed here.
        /// </summary>
        public int[] ExistValue = new int[] { 1, 1, 1, 1, 1, 1, 1, 1, 1 };
        public int NbPosibilities;
        public int Ligne;
        public int Col;
        /// <summary>
        /// 1 means the digit has not been tried at this cell; 0 means it was guessed here, and
        /// MAJListePosibilities keeps excluding it until the level is reset to 0.
        /// </summary>
        public int[] AlreadyGuessed = new int[] { 1, 1, 1, 1, 1, 1, 1, 1, 1 };

        public int ValueFixed;
        public int ValueGuessed;

        public SodukoSolver parent;

        public int Value
        {
            // A nonzero ValueFixed always wins; the setter only writes ValueGuessed, so setting
            // Value on a given has no visible effect.
            get { if (ValueFixed == 0) return ValueGuessed; else return ValueFixed; }
            set { ValueGuessed = value; }
        }

        public int LevelGuessed
        {
            // -1 marks a given, 0 a cell not filled by the search, and higher values the level of
            // the guess or fill.
            set
            {
                FLevelGuessed = value;
                if (FLevelGuessed == 0)
                    for (int X = 0; X < 9; X++)
                        AlreadyGuessed[X] = 1;
            }
            get { return FLevelGuessed; }
        }

        int FLevelGuessed = 0;

        private int MAJListPossibilities()
        {
            parent.MAJListePosibilities(this.Ligne, this.Col);
            return 0;
        }

        public bool Guess()
        {
            /* For first in higher level */
            Random r = new Random();
            if (r.Next(0, 1) == 0)
            {
                // Takes the lowest allowed digit, marks it tried so later refreshes drop it, and
                // stores it as the guessed value.
                for (int index = 0; index < 9; index++)
                {
                    if (ExistValue[index] != 0)
                    {
                        AlreadyGuessed[index] = 0;
                        Value = index + 1;
                        return true;
                    }
                }
            }
            else
            {
                // Same choice, from the highest digit down.
                for (int index = 8; index >= 0; index--)
                {
                    if (ExistValue[index] != 0)
                    {
                        AlreadyGuessed[index] = 0;
                        Value = index + 1;
                        return true;
                    }
                }
            }
            // No allowed digit is left, so the solver abandons this cell's branch.
            return false;
        }

        /// <summary>
        /// Takes a zero-based digit index, e.g. 4 for digit 5, and returns 1 or 0.
        /// </summary>
        public int ValuePossible(int _value)
        {
            if (ExistValue[_value] != 0)
                return 1;
            else
                return 0;
        }
    }
}
