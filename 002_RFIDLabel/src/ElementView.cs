/*
 * Holds the editor-side state of one label element and does its geometry: moving, resizing with
 * eight handles, hit-testing and drawing, all respecting the element's rotation. The element
 * stores position and size in millimetres, and the view converts them to pixels at a given dpi. A
 * drag must start with StartResizing, which snapshots the bounds; Move and Resize then apply total
 * mouse offsets to that snapshot, and EndResizing clears it. Draw sets up a translated and rotated
 * coordinate system, so DrawElementContent, which subclasses override, and the handle rectangles
 * both work in local coordinates with the top-left corner at 0,0.
 */
using RFIDLabel.Utils;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace RFIDLabel
{
    public abstract class ElementView
    {
        #region 구현부

        /// <summary>
        /// 리사이즈 핸들 방향 (8방향)
        /// </summary>
        public enum ResizeHandleType
        {
            None,
            TopLeft,
            Top,
            TopRight,
            Right,
            BottomRight,
            Bottom,
            BottomLeft,
            Left,
            /// <summary>
            /// No rectangle is built for CircularStartAngle in UpdateHandleRects, and Resize gives
            /// it no case, so it changes no edge here.
            /// </summary>
            CircularStartAngle
        }

        private bool _selected = false;
        public LabelElement Element { get; set; }
        /// <summary>
        /// ZIndex, Visible and Locked have no storage of their own and read and write Element
        /// directly, so Element must be set first.
        /// </summary>
        public int ZIndex { get => Element.ZIndex; set => Element.ZIndex = value; }
        public bool Visible { get => Element.Visible; set => Element.Visible = value; }
        public bool Locked { get => Element.Locked; set => Element.Locked = value; }
        public bool Selected
        {
            get
            {
                return _selected;
            }
            set
            {
                if (_selected != value)
                {
                    _selected = value;
                }
            }
        }

        // 리사이즈 핸들 크기
        protected const int HANDLE_SIZE = 1;
        /// <summary>
        /// The rectangles are in pixels, relative to the element's unrotated top-left corner, and
        /// are rebuilt before each hit test and each draw.
        /// </summary>
        protected readonly Dictionary<ResizeHandleType, RectangleF> _handleRects =
            new Dictionary<ResizeHandleType, RectangleF>();

        // 리사이즈 상태
        protected bool IsResizing = false;
        /// <summary>
        /// Move and Resize measure from this snapshot, not from the current bounds, so dx and dy
        /// are the total travel since the drag began and repeated calls don't add up.
        /// </summary>
        private RectangleF originalBoundsMm = RectangleF.Empty;
        
        // 레이아웃 갱신 필요 플래그
        protected bool _needsLayoutUpdate = true;

        // 생성자
        public ElementView(LabelElement element, Graphics g)
        {
            // UpdateElement is virtual and called from the base constructor, so a subclass
            // override runs before the subclass's own constructor body.
            UpdateElement(element, g);
        }

        public virtual void UpdateElement(LabelElement element, Graphics g)
        {
            Element = element;
            _needsLayoutUpdate = true;
        }

        #region 이벤트

        /// <summary>
        /// 요소 컨트롤 그리기
        /// </summary>
        protected virtual void ElementControl_Paint(object sender, PaintEventArgs e)
        {
            // Handles are drawn after the content so they stay on top of it.
            DrawElementContent(e.Graphics);
            if (_selected)
            {
                DrawResizeHandles(e.Graphics);
            }
        }

        #endregion

        #region 핸들 동작

        /// <summary>
        /// 리사이즈 시작
        /// </summary>
        public virtual void StartResizing()
        {
            originalBoundsMm = new RectangleF(Element.LocationInMm, Element.SizeInMm);
            IsResizing = true;
        }

        /// <summary>
        /// 리사이즈 종료
        /// </summary>
        public void EndResizing()
        {
            originalBoundsMm = RectangleF.Empty;
            IsResizing = false;
        }

        /// <summary>
        /// 요소 이동
        /// </summary>
        public virtual void Move(float dx, float dy, float dpi = 96)
        {
            // The position is the snapshot plus the converted offset, so this needs StartResizing
            // to have run for the current drag.
            Element.LocationInMm =
                new PointF(originalBoundsMm.X + UnitConverter.PxToMm(dx, dpi),
                           originalBoundsMm.Y + UnitConverter.PxToMm(dy, dpi));
        }

        /// <summary>
        /// 요소 리사이즈
        /// </summary>
        public virtual void Resize(float dx, float dy, ResizeHandleType handleType, float dpi = 96)
        {
            // 고정 크기 콘텐츠는 리사이즈 불가
            if (Element.FixedSize)
            {
                // Fixed-size elements keep both location and size unchanged.
                return;
            }

            PointF originalLocation = originalBoundsMm.Location;
            SizeF originalSize = originalBoundsMm.Size;

            // 마우스 델타를 mm로 변환
            float dxMm = UnitConverter.PxToMm(dx, dpi);
            float dyMm = UnitConverter.PxToMm(dy, dpi);

            // 회전 고려
            double angle = Element.Rotation * Math.PI / 180.0;
            // This rotates the page-space delta by the negative angle into the element's own axes.
            // At a rotation of 90, a drag of dy=5 becomes dxMm_rot=5, which moves along the
            // element's width.
            float dxMm_rot = (float)(dxMm * Math.Cos(-angle) - dyMm * Math.Sin(-angle));
            float dyMm_rot = (float)(dxMm * Math.Sin(-angle) + dyMm * Math.Cos(-angle));

            // 핸들별 width/height 변경
            float changeLeft = 0, changeTop = 0, changeWidth = 0, changeHeight = 0;

            // On left and top handles the location moves by the same amount the size shrinks, so
            // the opposite edge stays fixed. None and CircularStartAngle leave all four changes at
            // zero.
            switch (handleType)
            {
                case ResizeHandleType.TopLeft:
                    changeLeft = dxMm_rot;
                    changeTop = dyMm_rot;
                    changeWidth = -dxMm_rot;
                    changeHeight = -dyMm_rot;
                    break;

                case ResizeHandleType.Top:
                    changeTop = dyMm_rot;
                    changeHeight = -dyMm_rot;
                    break;

                case ResizeHandleType.TopRight:
                    changeTop = dyMm_rot;
                    changeWidth = dxMm_rot;
                    changeHeight = -dyMm_rot;
                    break;

                case ResizeHandleType.Right:
                    changeWidth = dxMm_rot;
                    break;

                case ResizeHandleType.BottomRight:
                    changeWidth = dxMm_rot;
                    changeHeight = dyMm_rot;
                    break;

                case ResizeHandleType.Bottom:
                    changeHeight = dyMm_rot;
                    break;

                case ResizeHandleType.BottomLeft:
                    changeLeft = dxMm_rot;
                    changeWidth = -dxMm_rot;
                    changeHeight = dyMm_rot;
                    break;

                case ResizeHandleType.Left:
                    changeLeft = dxMm_rot;
                    changeWidth = -dxMm_rot;
                    break;
            }

            // 비율 유지
            if (Element.MaintainAspectRatio && originalSize.Width > 0 && originalSize.Height > 0)
            {
                // The ratio comes from the snapshot, so it doesn't drift while the drag goes on.
                float aspectRatio = originalSize.Width / originalSize.Height;

                if (handleType == ResizeHandleType.Left || handleType == ResizeHandleType.Right)
                {
                    // 좌우 핸들: 가로 기준, 세로를 비율에 맞춤
                    float newWidthMm = Math.Max(3, originalSize.Width + changeWidth);
                    // Example with a 20 by 10 mm original (ratio 2): a changeWidth of +4 gives a
                    // width of 24 and a changeHeight of 24/2 - 10 = 2.
                    changeWidth = newWidthMm - originalSize.Width;
                    changeHeight = (newWidthMm / aspectRatio) - originalSize.Height;
                }
                else if (handleType == ResizeHandleType.Top || handleType == ResizeHandleType.Bottom)
                {
                    // 상하 핸들: 세로 기준, 가로를 비율에 맞춤
                    float newHeightMm = Math.Max(3, originalSize.Height + changeHeight);
                    changeHeight = newHeightMm - originalSize.Height;
                    changeWidth = (newHeightMm * aspectRatio) - originalSize.Width;
                }
                else if (handleType != ResizeHandleType.None)
                {
                    // 모서리 핸들: 대각선 방향 변화량 기준으로 조정
                    
                    // 대각선 방향으로 움직인 만큼을 사용 (가로+세로 평균이 아니라)
                    float diagonalChange = (changeWidth * aspectRatio + changeHeight) / (aspectRatio * aspectRatio + 1) * aspectRatio;
                    
                    // 최소 크기 체크하면서 비율 유지
                    float newWidthMm = Math.Max(3, originalSize.Width + diagonalChange);
                    float newHeightMm = newWidthMm / aspectRatio; // 비율로 높이 계산
                    
                    // 최소 높이 체크
                    if (newHeightMm < 3)
                    {
                        newHeightMm = 3;
                        newWidthMm = newHeightMm * aspectRatio;
                    }
                    
                    changeWidth = newWidthMm - originalSize.Width;
                    changeHeight = newHeightMm - originalSize.Height;
                }

                // changeLeft, changeTop도 재계산
                if (handleType == ResizeHandleType.Left || handleType == ResizeHandleType.TopLeft || handleType == ResizeHandleType.BottomLeft)
                {
                    // The left and top shifts are taken again from the ratio-adjusted sizes so the
                    // opposite edge still stays fixed.
                    changeLeft = -changeWidth;
                }
                if (handleType == ResizeHandleType.Top || handleType == ResizeHandleType.TopLeft || handleType == ResizeHandleType.TopRight)
                {
                    changeTop = -changeHeight;
                }
            }

            // 최소 크기 제한
            float minWidthMm = 3;
            float minHeightMm = 3;
            float newWidth = originalSize.Width + changeWidth;
            float newHeight = originalSize.Height + changeHeight;

            if (newWidth < minWidthMm)
            {
                // Example: a Left drag on a 10 mm wide element with changeLeft 9 and changeWidth
                // -9 gives a width of 1. The overshoot is 2, so changeLeft becomes 7, the width
                // becomes 3, and the right edge stays put.
                float over = minWidthMm - newWidth;
                newWidth = minWidthMm;

                if (handleType == ResizeHandleType.Left || handleType == ResizeHandleType.TopLeft || handleType == ResizeHandleType.BottomLeft)
                {
                    changeLeft -= over;
                }
            }

            if (newHeight < minHeightMm)
            {
                float over = minHeightMm - newHeight;
                newHeight = minHeightMm;

                if (handleType == ResizeHandleType.Top || handleType == ResizeHandleType.TopLeft || handleType == ResizeHandleType.TopRight)
                {
                    changeTop -= over;
                }
            }

            // 회전 고려하여 위치 보정
            float left_rotated = (float)(changeLeft * Math.Cos(angle) - changeTop * Math.Sin(angle));
            // The local edge shift is rotated back by the positive angle into page axes, so the
            // location moves along the rotated edges.
            float top_rotated = (float)(changeLeft * Math.Sin(angle) + changeTop * Math.Cos(angle));

            PointF newLocation = new PointF(originalLocation.X + left_rotated, originalLocation.Y + top_rotated);

            // Height 고정 기능 체크
            if (IsAutoHeight())
            {
                // With auto height, vertical position and height are kept. Element.SizeInMm still
                // holds the value from before this call.
                newLocation.Y = originalLocation.Y;
                newHeight = Element.SizeInMm.Height;
            }

            Element.LocationInMm = newLocation;
            Element.SizeInMm = new SizeF(newWidth, newHeight);
            
            // 레이아웃 갱신 플래그 설정
            _needsLayoutUpdate = true;
        }

        /// <summary>
        /// 특정 좌표가 어느 리사이즈 핸들 위에 있는지 확인
        /// </summary>
        public virtual ResizeHandleType GetResizeHandleAtPoint(PointF point, float dpi = 96)
        {
            // The rectangles are refreshed for the dpi the point is measured at.
            UpdateHandleRects(dpi);

            RectangleF bounds = GetBounds(dpi);

            // 회전 고려: 마우스 좌표를 역회전
            PointF adjustedPoint = point;

            if (Element.Rotation != 0)
            {
                // 요소의 좌상단을 기준으로 역회전
                PointF relativePoint = new PointF(point.X - bounds.X, point.Y - bounds.Y);

                float angleRad = (float)(Element.Rotation * Math.PI / 180);

                PointF rotatedPoint = new PointF(
                    (float)(relativePoint.X * Math.Cos(-angleRad) - relativePoint.Y * Math.Sin(-angleRad)),
                    (float)(relativePoint.X * Math.Sin(-angleRad) + relativePoint.Y * Math.Cos(-angleRad))
                );

                adjustedPoint = new PointF(
                    rotatedPoint.X + bounds.X,
                    rotatedPoint.Y + bounds.Y
                );
            }

            // The local handle rectangles are shifted by the bounds' top-left corner before
            // testing. The first rectangle that contains the point wins, and None is returned when
            // no rectangle does.
            foreach (var kvp in _handleRects)
            {
                RectangleF screenRect = new RectangleF(
                    kvp.Value.X + bounds.X,
                    kvp.Value.Y + bounds.Y,
                    kvp.Value.Width,
                    kvp.Value.Height
                );

                if (screenRect.Contains(adjustedPoint))
                {
                    return kvp.Key;
                }
            }

            return ResizeHandleType.None;
        }

        /// <summary>
        /// 리사이즈 핸들의 위치를 갱신
        /// </summary>
        protected virtual void UpdateHandleRects(float dpi = 96)
        {
            // Only the pixel size is used, because the rectangles are positioned in local
            // coordinates.
            RectangleF bounds = GetBounds(dpi);
            SizeF size = bounds.Size;

            _handleRects.Clear();

            _handleRects[ResizeHandleType.TopLeft] = new RectangleF(0, 0, HANDLE_SIZE, HANDLE_SIZE);
            _handleRects[ResizeHandleType.Top] = new RectangleF(size.Width / 2 - HANDLE_SIZE / 2, 0, HANDLE_SIZE, HANDLE_SIZE);
            _handleRects[ResizeHandleType.TopRight] = new RectangleF(size.Width - HANDLE_SIZE, 0, HANDLE_SIZE, HANDLE_SIZE);
            _handleRects[ResizeHandleType.Right] = new RectangleF(size.Width - HANDLE_SIZE, size.Height / 2 - HANDLE_SIZE / 2, HANDLE_SIZE, HANDLE_SIZE);
            _handleRects[ResizeHandleType.BottomRight] = new RectangleF(size.Width - HANDLE_SIZE, size.Height - HANDLE_SIZE, HANDLE_SIZE, HANDLE_SIZE);
            _handleRects[ResizeHandleType.Bottom] = new RectangleF(size.Width / 2 - HANDLE_SIZE / 2, size.Height - HANDLE_SIZE, HANDLE_SIZE, HANDLE_SIZE);
            _handleRects[ResizeHandleType.BottomLeft] = new RectangleF(0, size.Height - HANDLE_SIZE, HANDLE_SIZE, HANDLE_SIZE);
            _handleRects[ResizeHandleType.Left] = new RectangleF(0, size.Height / 2 - HANDLE_SIZE / 2, HANDLE_SIZE, HANDLE_SIZE);
        }

        /// <summary>
        /// 리사이즈 핸들 그리기
        /// </summary>
        private void DrawResizeHandles(Graphics g)
        {
            UpdateHandleRects(g.DpiX);
            
            Color selectedHandleColor = Color.Blue;
            // Handles are still drawn on a locked element, but in gray instead of blue.
            if(Locked)
            {
                selectedHandleColor = Color.Gray;
            }

            using (var handleBrush = new SolidBrush(selectedHandleColor))
            {
                using (var handlePen = new Pen(selectedHandleColor, 1))
                {
                    // Draw calls this inside its translated and rotated transform, so local
                    // rectangles land on the rotated element.
                    foreach (var rect in _handleRects.Values)
                    {
                        g.FillRectangle(handleBrush, rect);
                        g.DrawRectangle(handlePen, rect.X, rect.Y, rect.Width, rect.Height);
                    }
                }
            }
        }

        /// <summary>
        /// 핸들 타입에 맞는 커서
        /// </summary>
        public Cursor GetCursorForHandle(ResizeHandleType handleType)
        {
            if (handleType == ResizeHandleType.None || Element.FixedSize)
            {
                // The move cursor is used away from any handle and for fixed-size elements, which
                // can't be resized.
                return Cursors.SizeAll;
            }

            float baseAngle;
            switch (handleType)
            {
                case ResizeHandleType.Right: baseAngle = 0f; break;
                case ResizeHandleType.BottomRight: baseAngle = 45f; break;
                case ResizeHandleType.Bottom: baseAngle = 90f; break;
                case ResizeHandleType.BottomLeft: baseAngle = 135f; break;
                case ResizeHandleType.Left: baseAngle = 180f; break;
                case ResizeHandleType.TopLeft: baseAngle = 225f; break;
                case ResizeHandleType.Top: baseAngle = 270f; break;
                case ResizeHandleType.TopRight: baseAngle = 315f; break;
                default: baseAngle = 0f; break;
            }

            float effectiveAngle = baseAngle + Element.Rotation;
            effectiveAngle %= 360;
            // The angle is brought into the range 0 to 360, e.g. a base of 0 with a rotation of
            // -30 gives -30 % 360 = -30, then 330.
            if (effectiveAngle < 0) effectiveAngle += 360;

            // Adding 22.5 rounds to the nearest 45-degree step, and % 4 folds opposite directions
            // together. A Right handle at a rotation of 30 gives (30+22.5)/45 = 1, which is
            // SizeNWSE; Top at 0 gives 292.5/45 = 6, and 6 % 4 = 2, which is SizeNS.
            int sector = (int)((effectiveAngle + 22.5) / 45f) % 4;
            switch (sector)
            {
                case 0: return Cursors.SizeWE;
                case 1: return Cursors.SizeNWSE;
                case 2: return Cursors.SizeNS;
                case 3: return Cursors.SizeNESW;
                default: return Cursors.Default;
            }
        }

        #endregion

        protected virtual bool IsAutoHeight()
        {
            // Subclasses return true to keep height and vertical position fixed during Resize.
            return false;
        }

        public virtual void OnElementChanged()
        {
            // 속성 변경 시 레이아웃 갱신 플래그 설정
            _needsLayoutUpdate = true;
        }

        /// <summary>
        /// 실제 요소 내용을 그리는 로직 (서브 클래스에서 오버라이드)
        /// 변환이 이미 적용된 상태에서 호출됨
        /// </summary>
        protected virtual void DrawElementContent(Graphics g)
        {
            // 서브 클래스에서 구현
        }

        /// <summary>
        /// 현재 요소의 위치와 크기를 픽셀 단위로 반환
        /// </summary>
        protected virtual RectangleF GetBounds(float dpi = 96)
        {
            // Both location and size are converted from millimetres to pixels at the given dpi.
            return new RectangleF(
                new PointF(
                    UnitConverter.MmToPx(Element.LocationInMm.X, dpi),
                    UnitConverter.MmToPx(Element.LocationInMm.Y, dpi)
                ),
                new SizeF(
                    UnitConverter.MmToPx(Element.SizeInMm.Width, dpi),
                    UnitConverter.MmToPx(Element.SizeInMm.Height, dpi)
                )
            );
        }

        /// <summary>
        /// 요소 전체를 그림 (배경, 내용, 핸들 포함)
        /// 디자인 캔버스와 뷰어 모두에서 호출됨
        /// </summary>
        public virtual void Draw(Graphics g)
        {
            RectangleF bounds = GetBounds(g.DpiX);
            // The graphics state is saved here and restored at the end, so the caller's transform
            // is unchanged for the next element.
            GraphicsState originalState = g.Save();

            // 변환 행렬 설정 (위치 이동 + 회전)
            g.TranslateTransform(bounds.X, bounds.Y);
            // The translation comes first, so the rotation turns around the element's top-left
            // corner.
            g.RotateTransform((float)Element.Rotation);

            // 변환된 좌표계(0,0 기준) 내에서 실제 내용을 그림
            DrawElementContent(g);

            // 선택된 경우 핸들도 그림
            if (_selected)
            {
                DrawResizeHandles(g);
            }

            g.Restore(originalState);
        }

        /// <summary>
        /// 마우스 클릭 등의 테스트를 위한 판정
        /// </summary>
        public virtual bool HitTest(PointF point)
        {
            // The bounds are always computed at 96 dpi, so the point must be given in 96-dpi
            // pixels.
            RectangleF bounds = GetBounds(96);

            if (Element.Rotation == 0)
            {
                return bounds.Contains(point);
            }

            // The point is rotated back around the top-left corner, as in GetResizeHandleAtPoint,
            // and then tested against the unrotated bounds.
            PointF relativePoint = new PointF(point.X - bounds.X, point.Y - bounds.Y);

            float angleRad = (float)(Element.Rotation * Math.PI / 180);

            PointF rotatedPoint = new PointF(
                (float)(relativePoint.X * Math.Cos(-angleRad) - relativePoint.Y * Math.Sin(-angleRad)),
                (float)(relativePoint.X * Math.Sin(-angleRad) + relativePoint.Y * Math.Cos(-angleRad))
            );

            PointF adjustedPoint = new PointF(
                rotatedPoint.X + bounds.X,
                rotatedPoint.Y + bounds.Y
            );

            return bounds.Contains(adjustedPoint);
        }
        #endregion
    }
}
