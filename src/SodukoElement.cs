/*
 * Draws and holds one cell of a 9 by 9 grid: a digit, or, when the value is 0, up to four
 * single-character notes in its corners, with a raised border and blue separator strips after
 * every third row or column. Setting Value, Annotations or Enabled repaints the cell, and Enabled
 * picks green or red digits. A click hands control to the parent SodukoForm, and CheckDoublons
 * asks that form for repeated values in the cell's row and column, clearing the cell on a clash.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace AldaLia
{
	/// <summary>
	/// Summary description for SodukoElement.
	/// </summary>
	/// 
	public class SodukoElement : Control
	{
		private bool FUseWizard;
		private int FValue;
		private string FAnnotations = "";
		/// <summary>
		/// Grid position, fixed by the constructor; OnPaint uses it for the separator strips and
		/// the parent calls receive it.
		/// </summary>
		private int FLigne;
		private int FCol;
		private bool FIsEnabled;

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics _g = e.Graphics;

			_g.Clear(SystemColors.Control);

			int _w, _h, _border, _border_width;
			Font _font;

			_w = Size.Width;
			_h = Size.Height;
			_border = 2; 
			_border_width = _border;

			// A value of 0 marks an empty cell, so notes are drawn instead of a digit.
			if (FValue != 0)
			{
				_font= new Font("Arial",10,FontStyle.Bold);
				// This reads the class's own Enabled property, which hides Control.Enabled and
				// never changes it, so a red, locked cell still receives clicks.
				if (Enabled)
					_g.DrawString(Value.ToString(),_font,Brushes.Green,ClientRectangle.Width/2-5,ClientRectangle.Height/2-7);
				else
					_g.DrawString(Value.ToString(),_font,Brushes.Red,ClientRectangle.Width/2-5,ClientRectangle.Height/2-7);
				_font.Dispose();
			}
			else
				if (FAnnotations != "")
			{
				_font= new Font("Arial",8,FontStyle.Bold);
				// Only the characters at indices 0, 2, 4 and 6 are drawn, in the top-left,
				// top-right, bottom-left and bottom-right corners; a 7-character string yields
				// four notes, a 3-character one yields two.
				_g.DrawString(FAnnotations.Substring(0,1),_font,Brushes.Blue,5,0);
				if (FAnnotations.Length > 2) 
				{
					_g.DrawString(FAnnotations.Substring(2,1),_font,Brushes.Blue,ClientRectangle.Width-10,0);
				}
				
				if (FAnnotations.Length > 4)
				{
					_g.DrawString(FAnnotations.Substring(4,1),_font,Brushes.Blue,5,ClientRectangle.Height - 14);
				}
				
				if (FAnnotations.Length > 6)
				{
					_g.DrawString(FAnnotations.Substring(6,1),_font,Brushes.Blue,ClientRectangle.Width-10,ClientRectangle.Height-14);
				}
				_font.Dispose();
			}

			// A light band along the top and left and a dark band along the bottom and right, each
			// 2 pixels wide, give the raised look.
			_g.FillPolygon(SystemBrushes.ControlLightLight,
				new Point[]{new Point(0,_h),
							   new Point(0,0),
							   new Point(_w,0),
							   new Point(_w-_border_width,_border),
							   new Point(_border_width,_border),
							   new Point(_border_width,_h-_border)});

			_g.FillPolygon(SystemBrushes.ControlDark,
				new Point[]{new Point(_w,0),
							   new Point(_w,_h),
							   new Point(0,_h),
							   new Point(_border_width,_h-_border),
							   new Point(_w-_border_width,_h-_border),
							   new Point(_w-_border_width,_border)});

			// Row index 2 or 5 gives a blue strip on the right edge, since (2+1)%3 is 0; index 8
			// is excluded, so the grid's outer edge gets none.
			if (((FLigne + 1 ) %3 == 0 ) && (FLigne != 8))
			{
				//ii dau bold
				_g.FillPolygon(Brushes.Blue,
					new Point[]{new Point(_w,0),
								   new Point(_w,_h),
								   new Point(_w-_border_width,_h),
								   new Point(_w-_border_width,0)});
			}

			// Column index 2 or 5 gives the blue strip along the bottom edge instead.
			if (((FCol+1) % 3 == 0)  && (FCol != 8))
			{
				//ii dau bold
				_g.FillPolygon(Brushes.Blue,
					new Point[]{new Point(_w,_h),
								   new Point(0,_h),
								   new Point(0,_h-_border),
								   new Point(_w,_h-_border)});
			}
		}

		public bool UseWizard
		{
			set {FUseWizard = value;}
			get {return FUseWizard;}
		}

		public int Value
		{
			set {FValue = value;
				// Keeps Text in step with Value, with an empty string for 0.
				if (FValue == 0)
					Text = "";
				else 
					Text = FValue.ToString();
				Invalidate();}
		
			get {return FValue;}
		}

		public string Annotations
		{
			set {FAnnotations = value;
						Invalidate();}
			get {return FAnnotations;}
		}

		public bool Enabled
		{
			set {
				FIsEnabled = value;
				if (value)
					ForeColor=Color.Green;
				else
					ForeColor=Color.Red;
				Invalidate();
			}

			get {return FIsEnabled;}
		}

		public SodukoElement(int _ligne, int _col) 
		{
			Value = 0;
			FLigne = _ligne;
			FCol = _col;
			Text = "";	
			// The handler casts Parent to SodukoForm, so a cell placed in any other parent throws
			// on click.
			Click+=new EventHandler(OnMouseDown);
		}

		protected void OnMouseDown(object sender, EventArgs e)
		{
			((SodukoForm)Parent).ShowPopup(FLigne,FCol);			
			((SodukoForm)Parent).VerificaSolutia();

		}

		public void CheckDoublons()
		{
			try 
			{
				int _col;
				bool _canContinue = true;

				if ((_col = ((SodukoForm)Parent).CheckForDoublesLigne(FLigne,FCol,true)) != -1)
				{
					MessageBox.Show("check line "+ (_col+1));
					_canContinue = false;
				}
				
				if ((_col = ((SodukoForm)Parent).CheckForDoublesCol(FLigne,FCol,true)) != -1)
				{
					MessageBox.Show("check column "+ (_col+1));
					_canContinue = false;
				}
			
				if (!_canContinue)
					Value = 0;
			

			}

			catch (Exception e)
			{
				// This also catches the cast failure when Parent is not a SodukoForm.
				MessageBox.Show(e.Message);
			}
			  
		}
	}
}
