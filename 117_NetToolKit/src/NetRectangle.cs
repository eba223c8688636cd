using System;
using System.Drawing;
using System.Windows.Forms;

namespace NetToolKit {
    /// <summary>
    /// Summary description for Rectangle.
    /// </summary>
    public class NetRectangle
    {
        public NetRectangle()
        {
        }
        /// <summary>
        /// Returns the part of src1Rect left over after removing src2Rect, as one rectangle. Only
        /// the four edge cases below produce a non-empty result. Any other overlap gives an empty
        /// rectangle.
        /// </summary>
        public System.Drawing.Rectangle SubtractRect(System.Drawing.Rectangle src1Rect, System.Drawing.Rectangle src2Rect)
        {
            // An empty src2Rect (all fields zero) removes nothing, so src1Rect is returned
            // unchanged.
            if (src2Rect.IsEmpty == true)
                return(src1Rect);
            Rectangle dstRect = new System.Drawing.Rectangle();
            if (src1Rect == src2Rect)
                return(dstRect);
            // src1 starts at or right of and below src2's origin. If it ends within src2
            // horizontally, the rest is the strip below src2. Example: src1 LTRB (10,10,30,50),
            // src2 (0,0,40,20) gives (10,20,30,50).
            if (src1Rect.Left >= src2Rect.Left && src1Rect.Top >= src2Rect.Top && src1Rect.Right <= src2Rect.Right)
            {
                if (src1Rect.Bottom <= src2Rect.Bottom)
                    return(dstRect);
                dstRect = Rectangle.FromLTRB(src1Rect.Left,
                    Math.Max(src1Rect.Top, src2Rect.Bottom),
                    src1Rect.Right, src1Rect.Bottom);
                return(dstRect);
            }
            // src1 starts left of src2 and not above it. The strip left of src2 is returned only
            // when src1 ends inside src2 on both axes.
            if (src1Rect.Left <= src2Rect.Left && src1Rect.Top >= src2Rect.Top)
            {
                if (src1Rect.Right <= src2Rect.Right &&
                    src1Rect.Bottom <= src2Rect.Bottom)
                {
                    dstRect = Rectangle.FromLTRB(src1Rect.Left, src1Rect.Top,
                        src2Rect.Left, src1Rect.Bottom);
                    return(dstRect);
                }
            }
            // src1 starts above src2. The strip above src2's top is returned unless src1 sticks
            // out past src2's right edge.
            if (src1Rect.Top < src2Rect.Top && src1Rect.Left >= src2Rect.Left)
            {
                if (src1Rect.Right > src2Rect.Right)
                    return(dstRect);
                dstRect = Rectangle.FromLTRB(src1Rect.Left, src1Rect.Top,
                    src1Rect.Right, src2Rect.Top);
                return(dstRect);
            }
            // src1 starts below and right of src2. The strip right of src2 is returned unless src1
            // extends below src2's bottom.
            if (src1Rect.Top > src2Rect.Top && src1Rect.Left > src2Rect.Left)
            {
                if (src1Rect.Bottom > src2Rect.Bottom)
                    return(dstRect);
                dstRect = Rectangle.FromLTRB(Math.Max(src2Rect.Right, src1Rect.Left), src1Rect.Top,
                    src1Rect.Right, src1Rect.Bottom);
                return(dstRect);
            }
            // No case matched, so the empty rectangle is returned.
            return(dstRect);
        }
        /// <summary>
        /// Swaps edges so that Width and Height are never negative. Example: X=50, Width=-20
        /// becomes X=30, Width=20.
        /// </summary>
        public System.Drawing.Rectangle NetNormalizeRect(System.Drawing.Rectangle rect)
        {
            try
            {
                // IsEmpty is true only when all four fields are zero.
                if (rect.IsEmpty == true)
                    return(System.Drawing.Rectangle.FromLTRB(0, 0, 0, 0));
                int l = Math.Min(rect.Left, rect.Right);
                int r = Math.Max(rect.Left, rect.Right);
                int t = Math.Min(rect.Top, rect.Bottom);
                int b = Math.Max(rect.Top, rect.Bottom);
                return(System.Drawing.Rectangle.FromLTRB(l, t, r, b));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return (System.Drawing.Rectangle.FromLTRB(0, 0, 0, 0));
            }
        }
        /// <summary>
        /// Takes an inner rect in an ourside bounding rect and scales it to a new bounding rect
        /// uses integer operations
        /// </summary>
        /// <param name="rcBoundsOrig">the original bounding rect</param>
        /// <param name="rcChildOrig">the inner rect that has to  be scaled</param>
        /// <param name="rcBoundsNew">the new bounding rect</param>
        /// <returns>new scaled inner rect</returns>
        public System.Drawing.Rectangle NetScaleRect2(System.Drawing.Rectangle rcBoundsOrig, System.Drawing.Rectangle rcChildOrig, 
            System.Drawing.Rectangle rcBoundsNew)
        {
            // All three rects are normalised first so the widths used as divisors below are
            // non-negative.
            NetRectangle rectUtils = new NetRectangle();
            rcBoundsOrig = rectUtils.NetNormalizeRect(rcBoundsOrig);
            rcChildOrig = rectUtils.NetNormalizeRect(rcChildOrig);
            rcBoundsNew = rectUtils.NetNormalizeRect(rcBoundsNew);
            // nothing to do
            if (rcBoundsOrig == rcBoundsNew)
                return(rcChildOrig);	// already the correct size
            // bad Rect
            if (rcBoundsOrig.Width == 0)
                rcBoundsOrig = System.Drawing.Rectangle.FromLTRB(rcBoundsOrig.Left, rcBoundsOrig.Top, rcBoundsOrig.Left+1, rcBoundsOrig.Bottom);
            // A zero-size original bound is widened to 1 so the divisions below never divide by
            // zero.
            if (rcBoundsOrig.Height == 0)
                rcBoundsOrig = System.Drawing.Rectangle.FromLTRB(rcBoundsOrig.Left, rcBoundsOrig.Top, rcBoundsOrig.Right, rcBoundsOrig.Top +1);

            // Multiplying before dividing keeps integer precision. Example: bounds 0..100 mapped
            // to 0..50, child left 30 gives 0 + 30*50/100 = 15.
            int l = rcBoundsNew.Left +  (rcChildOrig.Left - rcBoundsOrig.Left) * rcBoundsNew.Width / rcBoundsOrig.Width;
            int r = rcBoundsNew.Left +  (rcChildOrig.Right - rcBoundsOrig.Left) * rcBoundsNew.Width / rcBoundsOrig.Width;
            int t = rcBoundsNew.Top +  (rcChildOrig.Top - rcBoundsOrig.Top) * rcBoundsNew.Height / rcBoundsOrig.Height;
            int b = rcBoundsNew.Top +  (rcChildOrig.Bottom - rcBoundsOrig.Top) * rcBoundsNew.Height / rcBoundsOrig.Height;
            return(System.Drawing.Rectangle.FromLTRB(l, t, r, b));
        }



        /// <summary>
        /// will center a rect around a given center
        /// </summary>
        /// <param name="rcOrig">the rect to be scaled</param>
        /// <param name="ptCenter">the ceter point</param>
        /// <param name="bCenterH">wether to center the rect around the poitn horizontally</param>
        /// <param name="bCenterV">wether to center the rect automatically vertically</param>
        public static System.Drawing.Rectangle CenterRect(System.Drawing.Rectangle rcOrig, System.Drawing.Point ptCenter,
            bool bCenterH, bool bCenterV)
        {
            int l = rcOrig.Left;
            int r = rcOrig.Right;
            int t = rcOrig.Top;
            int b = rcOrig.Bottom;
            if (bCenterH == true)
            {
                // With an odd width the halving truncates, so the extra pixel lands on the right.
                // Example: width 5 centred on X=10 gives left 8, right 13.
                l = ptCenter.X - (rcOrig.Right - rcOrig.Left) / 2;
                r = l + (rcOrig.Right - rcOrig.Left);
            }
            if (bCenterV == true)
            {
                t = ptCenter.Y - (rcOrig.Bottom - rcOrig.Top) / 2;
                b = t + (rcOrig.Bottom - rcOrig.Top);
            }
            return(System.Drawing.Rectangle.FromLTRB(l, t, r, b));
        }

		/// <summary>
		/// Finds the Spatial center for any given rect
		/// </summary>
		/// <param name="rect">the rect for which the center has to be found</param>
		/// <returns></returns>
		public System.Drawing.Point CenterPoint(System.Drawing.Rectangle rect)
		{
			System.Drawing.Point ptCenter = new System.Drawing.Point(0, 0);
			// A rect with all fields zero gives (0,0). Otherwise the centre is truncated towards
			// the origin by integer division.
			if (rect.IsEmpty == true)
				return(ptCenter);
			int x = rect.X +  rect.Width/2;
			int y = rect.Y +  rect.Height/2;
			ptCenter = new System.Drawing.Point(x, y);
			return (ptCenter);
		}

		///<summary>
		///Formats a given rect to a store bounding a given object 
		///using the given number aspect from original image size and the bouding rect
		///<br>At this time, the Width and Height of the rect passed should not be horizontally or 
		/// vertically swapped, such that <br>
		/// if the object being bounded is too large to fit in the rect, we <br>
		///		a) select the scale factor to fit the bounding rect<br>
		///		b) scale it to a rect that is within the rect<br>
		///	else we leave it as is and center it in the bounding rect
		/// </br></br> 
		///<b>Usage</b><br> 
		///Ex:<br>
		///	 Rectangle rectScale = new Rectangle(new Point(0,0), pictBounding.Size);<br>
		///	 Rectangle rectBound = BoundObjectInRect(rectScale, m_pDib.Width(), m_pDib.Height(), true);<br>
		///	 public Rectangle BoundObjectInRect(Rectangle rect, int nWidth, int nHeight, bool bDontGrow)<br>
		///</br> 
		///		</summary>
		///<param name="Size rect">the rect whose dimensions are to be used</param> 
		///<param name="int Width">the width  of the original image</param> 
		///<param name="int nHeight">the height of the original image</param> 
		///<returns> new RECt</returns>
		public static System.Drawing.Rectangle NetBoundObjectInRect(System.Drawing.Rectangle rect, int nWidth, int nHeight, bool bDontGrow)
		{
			System.Drawing.Rectangle rcRect;
			Size newScaledSize = new Size(nWidth, nHeight);
			Size boundingSize = rect.Size;
			// When bDontGrow is false the object is always scaled, so a smaller object is grown to
			// fill the bound. When it is true, scaling happens only if the object is too big.
			if (bDontGrow == false || newScaledSize.Width > boundingSize.Width || newScaledSize.Height > boundingSize.Height)
			{
				// scale the object to fit in the parent rect
				newScaledSize = NetScaleToSize(boundingSize, newScaledSize);
			}
			// now size is properly scaled, construct a rect with it
			rcRect = new System.Drawing.Rectangle(new Point(rect.Left, rect.Top), newScaledSize);
			// frame the rect in the bounding rect
			if (newScaledSize.Width < boundingSize.Width)
				newScaledSize.Width = (boundingSize.Width - newScaledSize.Width + 1)/2;
			else
				newScaledSize.Width = 0;
			// newScaledSize is reused here to hold the centring offsets, after rcRect has already
			// taken the size. Adding 1 rounds the half-gap up. Example: bound 100, object 75 gives
			// offset 13.
			if (newScaledSize.Height < boundingSize.Height)
				newScaledSize.Height = (boundingSize.Height - newScaledSize.Height + 1)/2;
			else
				newScaledSize.Height = 0;
			// offset the rect
			rcRect.Offset(newScaledSize.Width, newScaledSize.Height);
			return (rcRect);
		}

		///<summary>
		///<b>NetScaleToSize</b> does aspect ratio preserving scaling.<br>
		///Size Scale(Size boundingSize, Size scaledSize)
		///<br> it will scale the scaleSize to fit in the boundingRect (if need be), preserving the aspect ratio
		///</summary>
		///<param name="boundingSize">the size of the iner  that bounds the size</param>
		///<param name="scaledSize">the size that has to be scaled innerwards to fit in the boundingsize</param>
		public static System.Drawing.Size NetScaleToSize(System.Drawing.Size boundingSize, System.Drawing.Size scaledSize)
		{
			Size rvSize = boundingSize;
			if (scaledSize.Width != 0 && scaledSize.Height != 0 && boundingSize.Width != 0 && boundingSize.Height != 0)
			{
				// Aspect ratios are kept in thousandths as long, so the multiply does not overflow
				// int. Example: bound 200x100 (2000) and object 400x100 (4000) give height
				// 200*1000/4000 = 50, i.e. 200x50.
				long scaledAspectRatio = (scaledSize.Width * 1000L) / scaledSize.Height;
				long boundingAspectRatio = (boundingSize.Width*1000L) / boundingSize.Height;
				if (boundingAspectRatio < scaledAspectRatio)
				{
					// compute the height
					rvSize.Height -= (int) (boundingSize.Height - (boundingSize.Width*1000L)/scaledAspectRatio);
				}
				else
				{
					// compute the width
					rvSize.Width -= (int) (boundingSize.Width - (boundingSize.Height * scaledAspectRatio) / 1000);
				}
			}
			// If any dimension is zero, the bounding size is returned unchanged.
			return (rvSize);
		}

		
		///<summary>
		///<b>GetAlignedRect</b>  points to any of 9 subparts of a rect (<br>
		// top row, middle row, bottom row, each left, center and right)<br>
		///</summary>
		///<param name="rcBase">the original rect which has to be subdivided into 3x3 blocks</param>
		///<param name="enumAlign">alignment enumeration - specifies which area in teh 3x3 block</param>
		/// <returns>new rect that should be within the rcBase</returns>
		public static System.Drawing.Rectangle GetAlignedRect(System.Drawing.Rectangle rcBase, System.Drawing.ContentAlignment enumAlign)
		{
			// Cells are a third of the size, truncated, so up to two pixels at the right and
			// bottom belong to no cell. An alignment value not listed leaves the cell at (0,0).
			if (rcBase.IsEmpty == true)
				return (rcBase);
			// find heights and widths
			int nBlankWidth = rcBase.Width/3;
			int nBlankHeight = rcBase.Height/3;

			Rectangle rcRet = new Rectangle(new Point(0,0), new Size(nBlankWidth, nBlankHeight));
			switch(enumAlign)
			{
				case ContentAlignment.BottomCenter:
					rcRet.Location = new Point(rcBase.Left + nBlankWidth, rcBase.Top + nBlankHeight*2);
					break;

				case ContentAlignment.BottomLeft:
					rcRet.Location = new Point(rcBase.Left, rcBase.Top + nBlankHeight*2);
					break;

				case ContentAlignment.BottomRight:
					rcRet.Location = new Point(rcBase.Left + nBlankWidth*2, rcBase.Top + nBlankHeight*2);
					break;

				case ContentAlignment.MiddleCenter:
					rcRet.Location = new Point(rcBase.Left + nBlankWidth, rcBase.Top + nBlankHeight);
					break;

				case ContentAlignment.MiddleLeft:
					rcRet.Location = new Point(rcBase.Left, rcBase.Top + nBlankHeight);
					break;

				case ContentAlignment.MiddleRight:
					rcRet.Location = new Point(rcBase.Left + nBlankWidth*2, rcBase.Top + nBlankHeight);
					break;


				case ContentAlignment.TopCenter:
					rcRet.Location = new Point(rcBase.Left + nBlankWidth, rcBase.Top);
					break;

				case ContentAlignment.TopLeft:
					rcRet.Location = new Point(rcBase.Left, rcBase.Top);
					break;

				case ContentAlignment.TopRight:
					rcRet.Location = new Point(rcBase.Left + nBlankWidth*2, rcBase.Top);
					break;

			}
			return (rcRet);
		}

        public static System.Drawing.Rectangle GetAlignedRect(System.Drawing.Rectangle rcBase,
            int numberOfHoriz,
            int numberOfVertical,
            int  nXPos,
            int  nYPos)
        {
            // Width is split by numberOfVertical and height by numberOfHoriz. nXPos is bounded by
            // numberOfVertical and nYPos by numberOfHoriz. Invalid input returns rcBase unchanged.
            if (numberOfVertical < 1 || numberOfHoriz < 1 ||
                nXPos < 0 || nYPos < 0)
                return(rcBase);
            if (nXPos >= numberOfVertical || nYPos >= numberOfHoriz)
                return(rcBase);
            if (rcBase.IsEmpty == true)
                return(rcBase);
			// find heights and widths
			int nBlankWidth = rcBase.Width/numberOfVertical;
			int nBlankHeight = rcBase.Height/numberOfHoriz;

			Rectangle rcRet = new Rectangle(new Point(0,0), new Size(nBlankWidth, nBlankHeight));
            // we find the spot by seeing how many blocks away from the left/top the spot will be
            int x = rcBase.Left + nXPos * nBlankWidth;
            int y = rcBase.Top + nYPos * nBlankHeight;
            rcRet.Location = new System.Drawing.Point(x, y);
			return (rcRet);
        }
		// adjusts padding for drawing the inner rect within the outer rect

		/// <summary>
		/// Adjusts an inner rect along one of the three axis with in a given outer rect
		/// </summary>
		/// <param name="refInnerRect">inner rect  - starting to end pass as reference type</param>
		/// <param name="OutterRect">outer rect anchored at top left</param>
		/// <param name="nPadding">padding between the two rects</param>
		/// <param name="align">Alignment to accomplish</param>
		public static void AdjustPadding(ref System.Drawing.RectangleF refInnerRect, System.Drawing.RectangleF OutterRect, int nPadding, System.Drawing.ContentAlignment align) 
		{
			// Nothing moves unless the inner rect lies wholly inside the outer one.
			if (OutterRect.Contains(refInnerRect) == false)
				return;
			float dx = 0;
			float dy = 0;
			switch(align)
			{
				// Left and top edges are set to nPadding itself rather than an offset from
				// OutterRect's location. The results match the padding only when the outer rect
				// starts at the origin. Right and bottom cases move the rect so that the gap to
				// the outer edge equals nPadding. MiddleCenter leaves it untouched.
				case (System.Drawing.ContentAlignment.TopLeft):
					// we need to move the rect vertically down
					refInnerRect.Location = new System.Drawing.PointF((float)nPadding, (float)nPadding);
					break;

				case (System.Drawing.ContentAlignment.TopCenter):
					// we need to move the rect vertically down
					refInnerRect.Location = new System.Drawing.PointF(refInnerRect.Left, nPadding);
					break;

				case (System.Drawing.ContentAlignment.TopRight):
					dx = (OutterRect.Right - refInnerRect.Right) - nPadding;
					refInnerRect.Location = new System.Drawing.PointF(refInnerRect.Left + dx, nPadding);
					break;

				case (System.Drawing.ContentAlignment.MiddleLeft):
					refInnerRect.Location = new System.Drawing.PointF(nPadding, refInnerRect.Top);
					break;

				case (System.Drawing.ContentAlignment.BottomLeft):
					dy = (OutterRect.Bottom - refInnerRect.Bottom) - nPadding;
					refInnerRect.Location = new System.Drawing.PointF(nPadding, refInnerRect.Top + dy);
					break;

				case (System.Drawing.ContentAlignment.BottomCenter):
					dy = (OutterRect.Bottom - refInnerRect.Bottom) - nPadding;
					refInnerRect.Location = new System.Drawing.PointF(refInnerRect.Left, (float) refInnerRect.Top + dy);
					break;


				case (System.Drawing.ContentAlignment.BottomRight):
					dx = (OutterRect.Right - refInnerRect.Right) - nPadding;
					dy = (OutterRect.Bottom - refInnerRect.Bottom) - nPadding;
					refInnerRect.Location = new System.Drawing.PointF(refInnerRect.Left + dx, refInnerRect.Top + dy);
					break;

				case (System.Drawing.ContentAlignment.MiddleRight):
					dx = (OutterRect.Right - refInnerRect.Right) - nPadding;
					refInnerRect.Location = new System.Drawing.PointF(refInnerRect.Left + dx, refInnerRect.Top);
					break;

			}

		}

        /// <summary>
        /// Scales the original image while maintaining its aspect ratio.
        /// Based on the width
        /// </summary>
        /// <param name="originalSize">The original image dimensions.</param>
        /// <param name="targetSize">The maximum width for the new image.</param>
        /// <returns>A Size object containing the new, scaled image dimensions.</returns>
        public static System.Drawing.Size GetAspectSize(Size originalSize, Size targetSize)
        {
            // Check for null or 0x0 targetSize or originalSize
            if (targetSize.Width == 0 || targetSize.Height == 0 ||
                originalSize.Width <= 0)
            {
                // The width always becomes the target width, and the height keeps the original
                // proportion. Example: 400x300 to width 200 gives 200x150. A zero target or a
                // non-positive original width returns the original size.
                return originalSize;
            }

            // Compute the new image height based on the new image width
            int newHeight = (originalSize.Height * targetSize.Width) / originalSize.Width;

            // Create the new size object
            return new Size(targetSize.Width, newHeight);
        }

        /// <summary>
        /// Scales the original image while maintaining its aspect ratio.
        /// Based on the width or height
        /// </summary>
        /// <param name="originalSize">The original image dimensions.</param>
        /// <param name="targetSize">The maximum width or height for the new image.</param>
        /// <param name="isBasedOnWidth">if width based, true, else false</param>
        /// <returns>A Size object containing the new, scaled image dimensions.</returns>
        public static System.Drawing.Size GetAspectSize(Size originalSize, Size targetSize, bool isBasedOnWidth)
        {
            // Check for null or 0x0 targetSize or originalSize
            if (targetSize.Width == 0 || targetSize.Height == 0 ||
                originalSize.Width <= 0 || (isBasedOnWidth == false && originalSize.Height <= 0))
            {
                return originalSize;
            }

            // Check if width is looked at
            int newHeight;
			int newWidth;
            // Example for the height-based branch: 400x300 to height 150 gives 200x150.
            if (isBasedOnWidth == true)
            {
                // Compute the new image height based on the new image width
                newHeight = (originalSize.Height * targetSize.Width) / originalSize.Width;
				newWidth = targetSize.Width;
            }
            else
            {
                // Compute the new image width based on the new image height
				newWidth = (originalSize.Width * targetSize.Height) / originalSize.Height;
				newHeight = targetSize.Height;
            }
            // Create the new size object
            return new Size(newWidth, newHeight);
        }

        /// <summary>
        /// Adjusts the orginal rectang's height or width, such that its aspect of Height - width is maintined(S
        /// <param name="rcRect">Rect to be modified</param>
        /// <param name="sizeTarget"> The target size</param>
        /// <param name="oldSize">Old size</param> 
        /// <param name="bCenter">wether, to center it </param>
        /// </summary>
        public static void AdjustAspectOfRect(ref System.Drawing.Rectangle rcRect, Size sizeTarget, Size oldSize, bool bCenter)
        {
            float targetRatio    = ((float) sizeTarget.Width)/sizeTarget.Height;
            float currentRatio    = ((float) rcRect.Width)/ rcRect.Height;

            int currentHeight = rcRect.Height;
            int currentWidth  = rcRect.Width;

            // Despite its name, nWidth is the new height. Left and right stay fixed, and the
            // height follows the target aspect. Example: width 200 with a 4x3 target gives height
            // 150.
            int nWidth = rcRect.Width * sizeTarget.Height /sizeTarget.Width;

            int nTopNew = rcRect.Top;
            // Centring moves the top down by half the height lost, keeping the vertical middle in
            // place.
            if (bCenter == true)
                nTopNew = rcRect.Top + (rcRect.Height - nWidth) / 2;
            int nBottomNew = nTopNew + nWidth;
            rcRect = System.Drawing.Rectangle.FromLTRB(rcRect.Left, nTopNew, rcRect.Right, nBottomNew);
        }


       /// <summary>
        /// Adjusts the orginal rectang's height or width, such that its aspect of Height - width is maintined(S
        /// <param name="rcRect">Rect to be modified</param>
        /// <param name="sizeTarget"> The target size</param>
        /// <param name="oldSize">Old size</param> 
        /// <param name="bCenter">wether, to center it </param>
        /// </summary>
        public static void AdjustAspectOfRect(ref System.Drawing.RectangleF rcRect, SizeF sizeTarget, SizeF oldSize, bool bCenter)
        {
            float   targetRatio   = ((float) sizeTarget.Width)/sizeTarget.Height;
            float currentRatio    = ((float) rcRect.Width)/ rcRect.Height;

            float currentHeight = rcRect.Height;
            float currentWidth  = rcRect.Width;

            // Same as the integer version: nWidth holds the new height derived from the width and
            // the target aspect.
            float nWidth = rcRect.Width * sizeTarget.Height /sizeTarget.Width;
            float nTopNew = rcRect.Top;
            if (bCenter == true)
                nTopNew = rcRect.Top + (rcRect.Height - nWidth) / 2f;
            float nBottomNew = nTopNew + nWidth;
            rcRect = System.Drawing.RectangleF.FromLTRB(rcRect.Left, nTopNew, rcRect.Right, nBottomNew);
        }

		public static Size ScaleSizeInRectagle(Rectangle rectangle, Size size)
		{
			// A landscape rectangle is fitted by height, while a portrait or square one is fitted
			// by width.
			if (rectangle.Width > rectangle.Height)
			{
				return(NetRectangle.GetAspectSize(rectangle.Size, size, false)); //false used here
			}
			return(NetRectangle.GetAspectSize(rectangle.Size, size, true));
			
		}
    }
}
