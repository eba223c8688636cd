/*
 * Fixed-capacity queue: once it holds capacity items, RoundlyEnqueue drops the oldest before
 * adding, keeping only the newest entries.
 */
using System.Collections.Generic;

namespace GrpcService.HelpersGrpc
{
    public class RoundQueue<T>:  Queue<T>
    {
        private int capacity;
        public RoundQueue(int capacity): base(capacity)
        {
            this.capacity = capacity;
        }

        public void RoundlyEnqueue(T item)
        {
            if(this.Count >= this.capacity)
            {
                this.Dequeue();
            }
            base.Enqueue(item);
        }
    }
}
