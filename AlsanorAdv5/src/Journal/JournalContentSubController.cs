/*
 * Base class for loading a chapter's content in the background. Load stores the chapter number and
 * the id derived from it, then runs the overridable LoadAsync coroutine. Any exception from that
 * coroutine is caught and logged as a warning with the chapter id.
 */
using System;
using System.Collections;
using NLog;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Journal
{
    public class JournalContentSubController : IDisposable
    {
        private readonly Log Log = Log.Logger<JournalContentSubController>();

        protected Future<object> loadingFuture;
        protected int chapterNumber;
        protected string chapterId;

        public JournalContentSubController()
        {
        }

        public virtual void Init()
        {
        }

        public virtual void Load(int chapterNumber)
        {
            this.chapterNumber = chapterNumber;
            chapterId = chapterNumber.ToChapterId();

            SafeStart(LoadAsync());
        }

        public virtual void Dispose()
        {
            loadingFuture.SafeDispose();
        }

        /// <summary>
        /// The default yields an empty coroutine; subclasses override it to do the real loading.
        /// </summary>
        protected virtual IEnumerator LoadAsync()
        {
            return Coroutines.Coroutines.Empty();
        }

        private void SafeStart(IEnumerator enumerator)
        {
            // Disposes any earlier load's future before starting, so repeated Load calls keep only
            // the newest one.
            loadingFuture.SafeDispose();
            loadingFuture = Coroutines.Coroutines.Start(Coroutines.Coroutines.Catch(enumerator,e =>
            {
                Log.Warn("unable to load content for chapter {0} : [ {1} ]", chapterId, e.StackTrace);
            }));
        }
    }
}
