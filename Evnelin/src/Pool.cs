using System;

namespace Evnelin
{
    /// <summary>
    /// A fixed-size pool of pre-made items. A slot is free while validate says its item is not in
    /// use; Initialize readies an item before it is handed out again.
    /// </summary>
    public abstract class Pool<T> where T : class
    {
        protected T[] items;
        protected Func<T, bool> validate;
        private Func<T> memberAllocate;

        /// <summary>
        /// The number of free slots.
        /// </summary>
        public int InvalidCount { get; protected set; }

        protected Action<T> Initialize { get; set; }

        protected void SetAllocateFunction(Func<T> allocate)
        {
            this.memberAllocate = allocate;
        }

        /// <summary>
        /// Fills the first count slots with new items.
        /// </summary>
        protected void AllocateInitial(int count)
        {
            for (int i = 0; i < count; i++)
                this.items[i] = this.memberAllocate();
        }
    }
}
