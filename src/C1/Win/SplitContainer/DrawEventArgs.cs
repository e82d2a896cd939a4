/*
 * Event data for custom painting of a panel header and of a splitter. Each carries the Graphics to
 * draw with and the rectangle to draw in.
 */
using System;
using System.Drawing;

namespace C1.Win.SplitContainer
{
    public class DrawHeaderEventArgs : EventArgs
    {
        private Graphics _graphics;
        private Rectangle _bounds;
        private bool _finished;

        public DrawHeaderEventArgs(Graphics graphics, Rectangle bounds)
        {
            _graphics = graphics;
            _bounds = bounds;
        }

        public Graphics Graphics
        {
            get { return _graphics; }
        }

        public Rectangle Bounds
        {
            get { return _bounds; }
        }

        /// <summary>
        /// The only writable member, so a handler can set it. The graphics and bounds stay as they
        /// were given to the constructor.
        /// </summary>
        public bool Finished
        {
            get { return _finished; }
            set { _finished = value; }
        }
    }

    public class DrawSplitterEventArgs : EventArgs
    {
        private Graphics _graphics;
        private Rectangle _bounds;
        /// <summary>
        /// Holds the orientation passed in by the code that raises the event. It is not worked out
        /// from the bounds.
        /// </summary>
        private bool _vertical;

        public DrawSplitterEventArgs(Graphics graphics, Rectangle bounds, bool vertical)
        {
            _graphics = graphics;
            _bounds = bounds;
            _vertical = vertical;
        }

        public Graphics Graphics
        {
            get { return _graphics; }
        }

        public Rectangle Bounds
        {
            get { return _bounds; }
        }

        public bool Vertical
        {
            get { return _vertical; }
        }
    }
}
