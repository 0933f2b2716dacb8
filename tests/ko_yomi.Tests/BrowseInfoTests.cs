using System.Drawing;
using MyBrowseInfo;
using Xunit;

namespace ko_yomi.Tests
{
	public class BrowseInfoTests
	{
		// 2 lines x 3 cols holding 5 elements, so the last cell of line 1 is empty.
		// Line ln and its buttons span y 100*ln+20 to +60; button c spans x 100*c to +90;
		// a type label is the 15 px starting 20 px above its button.
		[Theory]
		[InlineData(150, 50, 2, 1)]		// body, line 0 col 1
		[InlineData(150, 150, 2, 4)]	// body of the last element
		[InlineData(50, 105, 1, 3)]		// type label, line 1 col 0
		[InlineData(95, 50, 0, 0)]		// in line 0 between buttons
		[InlineData(50, 90, 0, 0)]		// between the lines
		[InlineData(250, 150, 0, 0)]	// body of the empty cell
		[InlineData(250, 105, 0, 0)]	// type label of the empty cell
		public void CheckAreaFindsTheCell(int x, int y, int result, int index)
		{
			BRInfo bi = new BRInfo(2, 3, 5);
			for(int ln=0; ln<2; ln++)
			{
				bi.SetLineArea(ln, new Rectangle(0, 100 * ln + 20, 300, 60));
				for(int c=0; c<3; c++)
					bi.SetOneArea(ln, c, new Rectangle(100 * c, 100 * ln + 20, 90, 60));
			}
			for(int i=0; i<5; i++)
				bi.elements[i] = new BRIelement(0, 0, 10 + i, false);
			bi.currentIndex = 3;
			Assert.Equal(result, bi.CheckArea(new Point(x, y), 20, 15));
			Assert.Equal(index, bi.currentIndex);
			Assert.Equal(10 + index, bi.GetCurrentElIndex());
		}
	}
}
