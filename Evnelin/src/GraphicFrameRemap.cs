/*
 * Holds a pair of integer indices, one source and one target, as a serializable value. The
 * constructor and both properties only store or return the two fields, with no checks on either
 * value.
 */
using System;

namespace Evnelin
{
    [Serializable]
    public class GraphicFrameRemap
    {
        public GraphicFrameRemap(int from, int to)
        {
            this.memberIndexFrom = from;
            this.memberIndexTo = to;
        }


        public int IndexFrom
        {
            get
            {
                return this.memberIndexFrom;
            }
            set
            {
                this.memberIndexFrom = value;
            }
        }

        public int IndexTo
        {
            get
            {
                return this.memberIndexTo;
            }
            set
            {
                this.memberIndexTo = value;
            }
        }


        private int memberIndexFrom;
        private int memberIndexTo;
    }
}
