/*
 * Keeps a fixed-size array of actors for the Pool<Actor> base, each one a copy of a single base
 * actor. The constructor checks the sizes, stores the copy settings and sets up the pool's reset,
 * validity and allocation callbacks. Only then does it ask the base to allocate the first actors.
 * Each new actor is a deep or shallow copy of the base actor, and then the optional AfterCopy
 * callback runs on it.
 */
#region References

using System;
using System.Linq;

#endregion

namespace Evnelin
{
    /// <summary>
    /// Represents a fixed size collection of actors that are pre-allocated.
    /// </summary>
    public class ActorPool : Pool<Actor>
    {
        private Actor memberBaseActor;
        private bool memberDeepCopy;

        public ActorPool(int size, int initialAllocation,
            Actor baseActor, bool deepCopy, Action<Actor> afterCopy)
        {
            // The size must be at least 1. initialAllocation may be anything from 0 to size
            // inclusive, so a size of 10 accepts 0 through 10.
            if (size < 1)
            {
                throw new ArgumentException("size must be greater than zero");
            }
            if (initialAllocation < 0 || initialAllocation > size)
            {
                throw new ArgumentException("initialAllocation must be non-negative and cannot be larger than size");
            }

            // These must be set before AllocateInitial runs, because AllocateActor reads the base
            // actor, the copy flag and AfterCopy for every actor it creates.
            memberDeepCopy = deepCopy;
            memberBaseActor = baseActor;
            AfterCopy = afterCopy;

            items = new Actor[size];
            validate = ValidateActor;
            // InvalidCount starts equal to the number of slots in the array.
            InvalidCount = size;
            Initialize = InitializeActor;

            //Pass allocation function up
            SetAllocateFunction(AllocateActor);

            //Pass initial allocation up
            AllocateInitial(initialAllocation);
        }

        /// <summary>
        /// Callback that is called when an actor is first spawned from the pool.
        /// </summary>
        public Action<Actor> AfterCopy { get; set; }

        /// <summary>
        /// The base actor to derive all children actors from.
        /// </summary>
        public Actor BaseActor
        {
            get
            {
                return memberBaseActor;
            }
        }

        public bool DeepCopy
        {
            get
            {
                return memberDeepCopy;
            }
        }

        protected virtual void InitializeActor(Actor actor)
        {
            // Resets a reused actor by halting it and moving it back to the origin.
            actor.Halt();
            actor.Location = Microsoft.Xna.Framework.Vector2.Zero;
        }

        protected virtual bool ValidateActor(Actor actor)
        {
            // An actor counts as valid here only while it has a Parent.
            return actor.Parent != null;
        }

        protected virtual Actor AllocateActor()
        {
            Actor spawn;

            // Both branches pass true to the copy call. The deepCopy flag from the constructor
            // decides which kind of copy is made.
            if (memberDeepCopy)
            {
                spawn = memberBaseActor.DeepCopy(true);
            }
            else
            {
                spawn = memberBaseActor.ShallowCopy(true);
            }

            // A null AfterCopy is skipped. Otherwise it runs once for each newly copied actor,
            // before the actor is returned.
            if (AfterCopy != null)
            {
                AfterCopy(spawn);
            }

            return spawn;
        }
    }
}
