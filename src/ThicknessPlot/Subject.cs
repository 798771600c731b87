/*
 * Base entity identified by an integer ID. UpdateEquals defaults to false, so a subject counts as
 * changed unless a subclass compares content, and Copy does nothing by default.
 */
namespace ThicknessPlot
{
    public class Subject : ISubject, System.IDisposable
    {
        protected int _id;

        public int ID
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
            }
        }

        public Subject(int id)
        {
            this.ID = id;
        }
        
        public virtual bool UpdateEquals(Subject subject)
        {
            return false;
        }

        public virtual void Copy(ISubject sourceMomentShearForce)
        {
        }

        private bool disposedValue;
        /// <summary>
        /// Only the first call does any work, and only when disposing is true, in which case the ID
        /// is reset to 0.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                    ID = 0;
            }

            disposedValue = true;
        }

        public virtual void Dispose()
        {
            Dispose(disposing: true);
        }
    }
}
