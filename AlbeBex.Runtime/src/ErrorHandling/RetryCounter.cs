/*
 * Runs a callback with bounded retries, taking the attempt count and pause from a settings object.
 * On final failure it either rethrows or hands the callback to a shared RetryQueue for later
 * replay.
 */
using System;
using Zeta.EnterpriseLibrary.Logging;
using System.Threading;
using AlbeBex.Runtime.Code.Settings;

namespace AlbeBex.Runtime.Code.ErrorHandling
{
    public class RetryCounter
    {
        private readonly RetryQueue _queue;
        private readonly InternalSettingsBase _settings = null;
        public RetryCounter(InternalSettingsBase settings, RetryQueue queue)
        {
            this._settings = settings;
            this._queue = queue;
        }

        public object Guard(ActionToRetry action, bool putToQueue) {
			return Guard(action, putToQueue, null);
		}

		public object Guard(ActionToRetry action, bool putToQueue, object userState) {
			int retryCount =  this._settings.ErrorRetryCount;
			int retrySleep =  this._settings.ErrorRetrySleepDelay;

            // A non-positive count runs the action once with no catch, so its exception reaches
            // the caller unchanged.
            if (retryCount <= 0)
            {
                return action(userState);
            }

            for (int i = 1; i <= retryCount; ++i)
            {
                try
                {
                    return action(userState);
                }
                catch (Exception ex)
                {
                    LogCentral.Current.LogWarn(string.Format(@"Error during retry {0} of {1} for action.", i, retryCount), ex);
                    // Every attempt except the last sleeps before retrying. The last failure
                    // rethrows unless queuing was requested and a queue exists; in that case the
                    // loop ends, the action is queued and null is returned. For example, a count
                    // of 3 gives attempts 1, 2 and 3 with two sleeps between them.
                    if (i < retryCount)
                    {
                        Thread.Sleep(retrySleep);
                    }
                    else if (!putToQueue || _queue == null)
                    {
                        throw;
                    }
                }
            }

            if (putToQueue && _queue != null)
            {
                _queue.Add(action);
                return null;
            }
            else
            {
                throw new Exception(@"Retried action too often.");
            }			
		}
	}
}
