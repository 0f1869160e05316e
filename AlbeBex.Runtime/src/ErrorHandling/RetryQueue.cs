/*
 * Collects callbacks that failed under RetryCounter and replays them later in insertion order,
 * each with its own bounded retries from the same settings. While retries are enabled, an item
 * that fails every attempt is logged and skipped, so one bad item does not stop the rest. Items
 * are never removed after processing, so calling the replay again runs the whole list again with
 * the same user state for every item.
 */
using System;
using System.Collections.Generic;
using Zeta.EnterpriseLibrary.Logging;
using AlbeBex.Runtime.Code.Settings;
using System.Threading;

namespace AlbeBex.Runtime.Code.ErrorHandling
{
    public class RetryQueue
    {
        private readonly InternalSettingsBase _settings = null;
        public InternalSettingsBase Settings
        {
            get
            {
                return this._settings;
            }
        }
        /// <summary>
        /// Filled through Add, normally by RetryCounter after an action has used up its attempts.
        /// </summary>
        private readonly List<ActionToRetry> _actions = new List<ActionToRetry>();
        public void Add(ActionToRetry action) {
			_actions.Add(action);
		}

        public RetryQueue(InternalSettingsBase settings)
        {
            this._settings = settings;
        }


        public void ProcessAndWaitUntilQueueFinished() {
			ProcessAndWaitUntilQueueFinished(null);
		}

		public void ProcessAndWaitUntilQueueFinished(object userState) {
			LogCentral.Current.LogInfo(string.Format("About to process {0} retry queue items.", _actions.Count));

            var retryCount = this.Settings.ErrorRetryCount;
            var retrySleep = this.Settings.ErrorRetrySleepDelay;


			int i = 0;
			foreach (var action in _actions) {
				LogCentral.Current.LogInfo(string.Format("About to process retry queue item {0} of {1}.", i + 1, _actions.Count));

                // With no retries configured the action runs once without a catch, so an exception
                // ends the whole replay.
                if (retryCount <= 0)
                {
                    action(userState);
                }
                else
                {
                    for (int retry = 1; retry <= retryCount; retry++)
                    {
                        // bFinished ends the retry loop on success or after the last failed
                        // attempt. For example, with a count of 5 a failing item gets five
                        // attempts and four sleeps before the next item begins.
                        bool bFinished = false;
                        try
                        {
                            action(userState);
                            bFinished = true;
                        }
                        catch (Exception ex)
                        {
                            LogCentral.Current.LogWarn(string.Format("Error during retry {0} of {1} for action. Skipping to next action.", retry, retryCount), ex);
                            if (retry < retryCount)
                            {
                                Thread.Sleep(retrySleep);
                            }
                            else
                            {
                                //retry failed, but skip to next one anyway.
                                bFinished = true;
                            }
                        }

                        if (bFinished)
                        {
                            break;
                        }
                    }
                }
				++i;
			}
			LogCentral.Current.LogInfo(string.Format("Finished processing {0} retry queue items.", _actions.Count));
		}
	}
}
