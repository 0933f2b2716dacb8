/*
 * Maps a screen point to a cell in a grid of rectangles laid out in lines and columns, and
 * remembers which cell was hit. BRInfo stores one rectangle for each whole line plus one for each
 * column, alongside an array of BRIelement records. Callers fill the areas with SetLineArea and
 * SetOneArea, then call CheckArea with a point. CheckArea writes the hit line, column and flat
 * index into shared fields, and GetCurrentElIndex and GetCurrentPos read those fields, so their
 * results only mean something after a CheckArea call.
 */
using System;
using System.Drawing;

namespace MyBrowseInfo
{
    /// <summary>
    /// Per-cell record; the copy constructor copies the four fields one by one into a new instance.
    /// </summary>
    public class BRIelement
    {
        // 画像要素構造体（高さ、画像オフセット）
        // Image element structure (height, image offset)
        public int imageHeight;
        public int imageOffset;
        /// <summary>
        /// Returned by BRInfo.GetCurrentElIndex for the cell that CheckArea last hit.
        /// </summary>
        public int elIndex;
        public bool bDone;

        public BRIelement() { }
        public BRIelement(int h, int o, int i, bool b)
        {
            imageHeight = h;
            imageOffset = o;
            elIndex = i;
            bDone = b;
        }
        public BRIelement(BRIelement bi)
        {
            imageHeight = bi.imageHeight;
            imageOffset = bi.imageOffset;
            elIndex = bi.elIndex;
            bDone = bi.bDone;
        }
    }

    public class BRInfo
    {
        // 矩形エリア管理クラス
        // rectangular area management class
        public Rectangle[,] rects;   // line x col
        /// <summary>
        /// Indexed by the flat cell index line * cols + col; the constructor only allocates the
        /// array, so its slots stay null until the caller fills them.
        /// </summary>
        public BRIelement[] elements;   // count

        public int elementCount;     // count of element
        public int lines;            // count of lines
        public int cols;
        /// <summary>
        /// currentLine, currentCol and currentIndex are written only by CheckArea and read by
        /// GetCurrentElIndex and GetCurrentPos.
        /// </summary>
        public int currentLine;
        public int currentCol;
        public int currentIndex;     // index of element

        public BRInfo() { }
        public BRInfo(int l, int c, int count)
        {
            lines = l;
            cols = c;
            elementCount = count;
            // Column 0 holds the whole line's area, so button columns are shifted by one: with
            // cols 4, each line has 5 rectangles.
            rects = new Rectangle[lines, cols + 1];     // 0 is line, +1
            elements = new BRIelement[elementCount];    // elements array
        }

        public void SetLineArea(int line, Rectangle area)
        {
            // 行エリアの設定
            // setting line area
            rects[line, 0] = area;
        }
        public void SetOneArea(int line, int col, Rectangle area)
        {
            // ボタンエリアの設定
            // setting button area
            rects[line, col + 1] = area;
        }
        public int CheckArea(Point pos, int typeOffsetY, int typeHeight)
        {
            // 現在の座標から該当するエリアを検索
            // 0:なし, 1:hilite, 2:normal
            //
            // searching corresponding area from current coordinates.
            // 0: no, 1: hilite, 2: normal

            int result = 0;

            // Reset first so that a miss does not keep the previous hit.
            currentLine = 0;
            currentCol = 0;
            currentIndex = 0;

            for (int ln = 0; ln < lines; ln++)
            {
                // 行ラベル
                // line label
                if (rects[ln, 0].Contains(pos))
                {
                    for (int c = 0; c < cols; c++)
                    {
                        // 最終行でデータがない部分
                        // empty data, last line
                        if (ln == lines - 1 && ln * cols + c >= elementCount)
                        {
                            break;
                        }

                        if (rects[ln, c + 1].Contains(pos))
                        {
                            currentLine = ln;
                            currentCol = c;
                            currentIndex = currentLine * cols + currentCol;
                            result = 2;
                            return result;
                        }
                    }
                    // A point inside a line but in no column ends the search, so it returns 0
                    // without testing any label strips.
                    break;
                }

                // タイプラベル
                // type label
                Rectangle typeRect =
                    new Rectangle(rects[ln, 0].X, rects[ln, 0].Y - typeOffsetY, rects[ln, 0].Width, typeHeight);
                // The strip reuses the line's X and width but starts typeOffsetY above the line's
                // top with height typeHeight, so it can lie outside the line rectangle; lines are
                // tested before strips in each pass.
                if (typeRect.Contains(pos))
                {
                    for (int c = 0; c < cols; c++)
                    {
                        // 最終行でデータがない部分
                        // empty data, last line
                        if (ln == lines - 1 && ln * cols + c >= elementCount)
                        {
                            break;
                        }

                        typeRect =
                            new Rectangle(rects[ln, c + 1].X, rects[ln, c + 1].Y - typeOffsetY, rects[ln, c + 1].Width, typeHeight);

                        if (typeRect.Contains(pos))
                        {
                            currentLine = ln;
                            currentCol = c;
                            currentIndex = currentLine * cols + currentCol;
                            result = 1;
                            return result;
                        }
                    }
                    break;
                }
            }

            return result;
        }

        public int GetCurrentElIndex()
        {
            // Needs elements[currentIndex] to be filled; after a miss this reads element 0.
            return elements[currentIndex].elIndex;
        }

        public Point GetCurrentPos()
        {
            // 該当エリアの坐標を検索
            // searching the coordinates of the corresponding area
            Rectangle r = rects[currentLine, currentCol + 1];
            // Top-left corner of the current cell's column rectangle, not of its label strip.
            return new Point(r.X, r.Y);
        }
    }
}
