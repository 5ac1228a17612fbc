/*
 * Turns a ScrollRect into a list that snaps to whole pages along one axis. OnStart forces
 * single-axis, clamped scrolling with no inertia, sizes the content and jumps to the starting
 * page. A drag records where it began and on which page; on release, the drag length decides how
 * many pages to move, and MoveToPage tweens the content there. Each tween step writes the scroll
 * position and flags LateUpdate to recompute PageNumber from it. Changed reports page changes, and
 * NavigateStart and NavigateFinish bracket each drag.
 */
using System;
using SyroLio.Extentions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace SyroLio.UI.Controls
{
    [RequireComponent(typeof(ScrollRect))]
    public sealed class ScrollRectPageNavigator : MGComponent, IBeginDragHandler, IEndDragHandler
    {
        enum NavigationType
        {
            Horizontal,
            Vertical
        }

        [SerializeField]
        private float _movingScrollTime = 0.6f;

        [SerializeField]
        private iTween.EaseType _movingScrollAnimType = iTween.EaseType.easeOutBack;

        [SerializeField]
        private NavigationType _navigationType;

        /// <summary>
        /// Length of one page along the scroll axis, in the content's units; PageNumber divides by
        /// it, so it must be non-zero.
        /// </summary>
        [SerializeField]
        private float _pageSize;

        [SerializeField]
        private int _totalPages;

        /// <summary>
        /// Divides the page size to get the drag distance that counts as one page step; a larger
        /// value makes short drags move further.
        /// </summary>
        [SerializeField]
        private float _scrollSensitivityCoeff = 8f;

        [SerializeField]
        private Vector2 _contentOffset;

        [SerializeField]
        private int _startingPage;

        /// <summary>
        /// When false, a released drag only snaps on the first or last page and otherwise leaves
        /// the content where the drag stopped.
        /// </summary>
        [SerializeField]
        private bool _isUsePagePositioning = true;

        /// <summary>
        /// Set while a drag or snap tween is moving the content, so LateUpdate keeps PageNumber in
        /// step with the position.
        /// </summary>
        private bool _needToUpdatePageNumber;

        private Vector2 _startDragPosition;

        /// <summary>
        /// Page at drag start; the drag length is applied to this page rather than to the page
        /// computed during the drag.
        /// </summary>
        private int _pageNumberInDragStarting;

        private float _pageNavigatorSensitivity;

        private ScrollRect _area;

        public event Action<ScrollRectPageNavigator> Changed;

        public event Action<ScrollRectPageNavigator> NavigateStart;

        public event Action<ScrollRectPageNavigator> NavigateFinish;

        private ScrollRect Area
        {
            get
            {
                if (_area == null)
                {
                    _area = GetComponent<ScrollRect>();
                }

                return _area;
            }
        }

        public int PageNumber { get; private set; }

        public float PageSize
        {
            private get
            {
                return _pageSize;
            }
            set
            {
                _pageSize = value;
                CalculateDimenstions();
            }
        }

        public int TotalPages
        {
            private get
            {
                return _totalPages;
            }

            set
            {
                _totalPages = value;
                CalculateDimenstions();
            }
        }

        public Vector2 ContentOffset
        {
            get
            {
                return _contentOffset;
            }
            set
            {
                _contentOffset = value;
                CalculateDimenstions();
            }
        }

        /// <summary>
        /// Horizontal content moves to negative x to show later pages, and vertical content moves
        /// to positive y, so this sign maps page indices onto positions.
        /// </summary>
        private float _navigationDirection
        {
            get
            {
                return _navigationType == NavigationType.Vertical ? 1 : -1;
            }
        }

        /// <summary>
        /// Example: horizontal, page size 400, page 2 gives 400 * 2 * -1 = -800.
        /// </summary>
        private float _targetScrollPosition
        {
            get
            {
                return _pageSize * PageNumber * _navigationDirection;
            }
        }

        /// <summary>
        /// Reads and writes only the active axis of the content's anchoredPosition; the other axis
        /// is copied back unchanged.
        /// </summary>
        private float _scrollPosition
        {
            get
            {
                if (_navigationType == NavigationType.Vertical)
                {
                    return Area.content.anchoredPosition.y;
                }

                return Area.content.anchoredPosition.x;
            }

            set
            {
                if (_navigationType == NavigationType.Vertical)
                {
                    Area.content.anchoredPosition = new Vector2(Area.content.anchoredPosition.x, value);
                }
                else
                {
                    Area.content.anchoredPosition = new Vector2(value, Area.content.anchoredPosition.y);
                }
            }
        }

        protected override void OnStart()
        {
            base.OnStart();
            Area.horizontal = _navigationType == NavigationType.Horizontal;
            Area.vertical = _navigationType == NavigationType.Vertical;
            // With inertia off and clamped movement, the content stops where the pointer lets go,
            // so the snap tween is the only motion after a drag.
            Area.inertia = false;
            Area.movementType = ScrollRect.MovementType.Clamped;
            CalculateDimenstions();
            MoveToPage(_startingPage, false);
        }

        private void CalculateDimenstions()
        {
            if (_navigationType == NavigationType.Vertical)
            {
            }
            else
            {
                // Example: 5 pages of 400 with ContentOffset.x 50 give a content width of 1950.
                var contentWidth = (TotalPages * _pageSize) - ContentOffset.x;
                Area.content.sizeDelta = new Vector2(contentWidth, Area.content.sizeDelta.y);
            }

            // Example: page size 400 with the default coefficient 8 means every 50 units of drag
            // is one page step.
            _pageNavigatorSensitivity = PageSize / _scrollSensitivityCoeff;
            UpdatePageNumber();
        }

        private void UpdatePageNumber()
        {
            var lastPageNumber = PageNumber;
            // Rounds the position to the nearest page. Example: horizontal position -620 with page
            // size 400 gives 1.55, which rounds to page 2, then is clamped into 0..TotalPages-1.
            PageNumber = Mathf.RoundToInt(_navigationDirection * _scrollPosition / _pageSize);
            PageNumber = Mathf.Clamp(PageNumber, 0, TotalPages - 1);

            // Changed is raised here only when the rounded page really differs from the previous
            // one.
            if (lastPageNumber != PageNumber && Changed != null)
            {
                Changed(this);
            }
        }

        private void LateUpdate()
        {
            if (_needToUpdatePageNumber)
            {
                UpdatePageNumber();
            }
        }

        /// <summary>
        /// Callback for the snap tween: applies each interpolated value and leaves the page
        /// recalculation to LateUpdate in the same frame.
        /// </summary>
        private void OnUpdateValue(float value)
        {
            _scrollPosition = value;
            _needToUpdatePageNumber = true;
        }

        private Vector2 GetPagePosition(int pageNumber)
        {
            switch (_navigationType)
            {
                case NavigationType.Horizontal:
                    var contentSizeX = Area.content.sizeDelta;

                    // Measured from minus half the content width. Example: width 1950, page size
                    // 400, offset (50, 0), page 1 gives x = -975 + 400 + 50 = -525.
                    return new Vector2(((-contentSizeX.x / 2) + (_pageSize * pageNumber) + ContentOffset.x), ContentOffset.y);
                case NavigationType.Vertical:
                    var contentSizeY = Area.content.sizeDelta;

                    // Vertical pages start half the content height above the centre and step
                    // downward by one page size each.
                    return new Vector2(ContentOffset.x, (contentSizeY.y / 2) - (_pageSize * pageNumber) + ContentOffset.y);
                default:
                    return Vector2.zero;
            }
        }

        private void CalculateTargetPageNumberByDragLength(Vector2 endDragPoint)
        {
            var targetPageNumber = _pageNumberInDragStarting;

            switch (_navigationType)
            {
                case NavigationType.Horizontal:
                    // Dragging right (positive x) lowers the page. The cast truncates toward zero.
                    // Example: a drag of -130 with sensitivity 50 gives -2.6, which becomes -2, so
                    // the page rises by 2.
                    targetPageNumber -= (int)((endDragPoint.x - _startDragPosition.x) / _pageNavigatorSensitivity);
                    break;
                case NavigationType.Vertical:
                    // Dragging up (positive y) raises the page, matching vertical content moving
                    // to positive y for later pages.
                    targetPageNumber += (int)((endDragPoint.y - _startDragPosition.y) / _pageNavigatorSensitivity);
                    break;
            }

            // Out-of-range results, such as a long drag past the last page, are clamped by
            // MoveToPage.
            MoveToPage(targetPageNumber, true);
        }

        public void AddPageObjectToScoll(int pageNumber, RectTransform row)
        {
            // Parents without keeping world position, so the row's local layout is kept. Content
            // must already be sized, because GetPagePosition reads its sizeDelta.
            row.SetParent(Area.content, false);
            row.anchoredPosition = GetPagePosition(pageNumber);
        }

        public void MoveToPage(int pageNumber, bool withAnim)
        {
            pageNumber = Mathf.Clamp(pageNumber, 0, TotalPages - 1);
            // Stops any running snap tween so two tweens don't both drive the position.
            iTween.Stop(gameObject);
            // Must be set before the target is read, because _targetScrollPosition is computed
            // from PageNumber.
            PageNumber = pageNumber;

            if (withAnim)
            {
                // Passes the current and target positions, the ease type and time, no delay and
                // OnUpdateValue as the per-step callback.
                gameObject.ValueTo(_scrollPosition, _targetScrollPosition, _movingScrollAnimType, _movingScrollTime, 0, OnUpdateValue);
            }
            else
            {
                _scrollPosition = _targetScrollPosition;
            }

            // Unlike UpdatePageNumber, this raises Changed even when the page number did not
            // change.
            Changed.SafeInvoke(this);
        }

        //===================================  EVENT TRIGGERS  ========================================
        public void OnEndDrag(PointerEventData eventData)
        {
            // Stops LateUpdate from rounding the released drag position; a snap tween sets the
            // flag again as it moves.
            _needToUpdatePageNumber = false;

            // На краях при первом или последнем элементе будет скроллить только один раз
            if (_isUsePagePositioning || PageNumber == 0 || PageNumber == (TotalPages - 1))
            {
                // Uses the pointer's screen position, the same space as _startDragPosition
                // recorded in OnBeginDrag.
                CalculateTargetPageNumberByDragLength(eventData.position);
            }

            if (NavigateFinish != null)
            {
                NavigateFinish(this);
            }
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            // A new drag interrupts any snap still in progress, so the pointer takes over the
            // content immediately.
            iTween.Stop(gameObject);

            _needToUpdatePageNumber = true;
            _startDragPosition = eventData.position;
            _pageNumberInDragStarting = PageNumber;

            if (NavigateStart != null)
            {
                NavigateStart(this);
            }
        }
    }
}
