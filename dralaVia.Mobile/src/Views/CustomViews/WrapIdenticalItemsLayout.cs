using System;
using System.Linq;
using Xamarin.Forms;

namespace dralaVia.Mobile.Views.CustomViews
{
	public class WrapIdenticalItemsLayout : Layout<View>
	{
		private double _minRowSpacing;
		public double MinRowSpacing { 
		    get { return _minRowSpacing; }
		    set
		    {
		        if (_minRowSpacing == value)
		            return;
 
		        _minRowSpacing = value; 
		        OnPropertyChanged(nameof(MinRowSpacing));
		    }
		}

		/// <summary>
		/// Set by OnMeasure, read by LayoutChildren.
		/// </summary>
		private Size _itemSize;
		private int _itemsPerRow;

		protected override void LayoutChildren(double x, double y, double width, double height)
		{
			if (!Children.Any())
				return;

			// Columns split the width evenly and each item is centred: width 300, 3 per row, item
			// 80 gives columns 100 wide, item 10 in.
			var colWidth = width / _itemsPerRow;
			var subItemXOffset = (colWidth - _itemSize.Width) / 2;

			var xOffset = x;
			var yOffset = y;
			var itemCount = 0;
			foreach (var subItem in Children)
			{
				if (!subItem.IsVisible)
					continue;

				// Only visible items count, so every _itemsPerRow-th visible item starts a new
				// row.
				if (itemCount % _itemsPerRow == 0 && itemCount != 0)
				{
					yOffset += _itemSize.Height + MinRowSpacing;
					xOffset = x;

					// layout the child in new row
					LayoutChildIntoBoundingRegion(subItem, new Rectangle(new Point(xOffset + subItemXOffset, yOffset), _itemSize));
				}
				else
				{
					// layout child in a existing row
					LayoutChildIntoBoundingRegion(subItem, new Rectangle(new Point(xOffset + subItemXOffset, yOffset), _itemSize));
				}

				xOffset += colWidth;
				itemCount++;
			}
		}

		protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
		{
			if (!Children.Any())
			{
				return new SizeRequest(new Size(0, 0));
			}

			// all item are identical : measure only ine child
			var aChild = Children.First();
			_itemSize = aChild.Measure(widthConstraint, heightConstraint).Request;

			// at this point it can happend that we are to large
			if (widthConstraint < _itemSize.Width)
			{
				// An oversize item is shrunk to the width, one per row.
				_itemsPerRow = 1;
				_itemSize.Width = widthConstraint;
			}
			else
			{
				// calculate how may item can fill in one row
				// we use the width constraint and not the size.Width, so we place as many child as the can fit
				_itemsPerRow = (int)(widthConstraint / _itemSize.Width);
			}

			// Decimal keeps the remainder for Ceiling: 7 children at 3 per row give 3 rows, 2
			// spacings.
			var nbrRows = (int)Math.Ceiling((decimal)Children.Count / _itemsPerRow);
			return new SizeRequest(new Size(widthConstraint, nbrRows * _itemSize.Height + (nbrRows - 1) * MinRowSpacing));
		}
	}
}
