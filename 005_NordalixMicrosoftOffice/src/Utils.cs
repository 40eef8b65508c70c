using System;
using LDE;
using System.IO;
using File = System.IO.File;
using System.Threading;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.PowerPoint;

namespace Nordalix.MicrosoftOffice
{
    /// <summary>
    /// General utilities used by the Lime Add-In.
    /// </summary>
	static class Utils
	{
		[DllImport("user32.dll", SetLastError = true)]
		private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint processId);
		
		static bool _IsFileLocked(string file)
		{
			FileStream stream = null;

			try
			{
				// Opening with FileShare.None fails with IOException while any other handle is
				// open on the file, which is what detects the lock.
				stream = File.Open(file, FileMode.Open, FileAccess.Read, FileShare.None);
			}
			catch (IOException)
			{
				//the file is unavailable because it is:
				//still being written to
				//or being processed by another thread
				//or does not exist (has already been processed)
				return true;
			}
			finally
			{
				if (stream != null)
					stream.Dispose();
			}

			//file is not locked
			return false;
		}

        public static void CheckInDocument(Document document, int retryCount = 0)
        {
            string fileName = string.Empty;

		    try
		    {
                DocumentStateEnum state = document.State;
                
                bool check_in_available = (!state.HasFlag(DocumentStateEnum.lkDocumentStateUnavailable) &&
                                           state.HasFlag(DocumentStateEnum.lkDocumentStateCheckedOut));
                if (check_in_available == false)
                    return;
                
                bool read_only = state.HasFlag(DocumentStateEnum.lkDocumentStateReadOnly);
                if (read_only)
                {
                    // No point waiting for the file to be released
                    document.CheckIn(CheckInEnum.lkCheckInAbandonChanges);
                    return;
                }

                fileName = document.FileName;

                if (File.Exists(fileName) == false)
                    // No point waiting for the file to be released
                    return;
				
                if (_IsFileLocked(fileName))
                {
					System.Diagnostics.Trace.WriteLine("File still locked: " + fileName);
                } else
		    	{
                    try
                    {
                        document.CheckIn(CheckInEnum.lkCheckInDefault);
                        return;
                    }
                    catch (System.IO.IOException)
                    {
                        // File is still used by Excel/MSWord/PowerPoint/etc.
                        System.Diagnostics.Trace.WriteLine("File still in-use: " + fileName);
                        // An in-use failure is rethrown only after more than five retries; it then
                        // reaches the outer catch, which logs it and shows a message box, and the
                        // background loop stops.
                        if (retryCount > 5)
                            throw;
                    }
                }

                // Retry the check-in in the background after a growing delay.
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    try
                    {
                        // Quadratic backoff: retryCount 0,1,2,3 waits 0, 100, 400, 900 ms; the log
                        // divides by 1000 so waits under a second print as 0s.
                        int timeout = 100 * retryCount * retryCount;  // 0ms, 100ms, 400ms, 900ms, ...
                        System.Diagnostics.Trace.WriteLine(
                            string.Format("Waiting {0}s for application to release file for check-in.",
                                          timeout / 1000));
                        Thread.Sleep(timeout);
                        // Runs on a pool thread, so any failure of the retry is logged here rather
                        // than reaching the caller.
                        CheckInDocument(document, retryCount + 1);
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLine(
                            string.Format("Background check-in failed: {0}, retry={1}\n{2}",
                                          fileName, retryCount, e));
                    }
                });
            }
			catch (Exception e)
			{
				Trace.WriteLine(string.Format("Failed to check in document.\n{0}", e));
				try
                {
                	var application = document.Database.Application as Lime.IApplication;
                	if (application != null)
                    	application.MessageBox("Failed to check in document.\r\n\r\n" + e.Message);
				}
				catch (Exception f)
				{
					Trace.WriteLine(string.Format("Failed to report error:\n{0}", f));
				}
			}
        }
        
        public static int ShowMessageBox(Lime.Application application, string text, string caption, int type)
        {
            // Emulate builtin LIME check for question marks to not override question
            string text_to_show = text ?? String.Empty;

            if (application == null)
            {
                Trace.WriteLine("No Lime application object available, message not shown: " + text_to_show);
                // 0 signals that no message box was shown.
                return 0;
            }
            
            // Prepend caption to message
            if (!(((type & 0xF0) == 32) || text_to_show.EndsWith("?")))
            {
                if (!string.IsNullOrEmpty(caption))
                    text_to_show = caption + "\r\n\r\n" + text_to_show;
            }

            return application.MessageBox(text_to_show, type);
        }
        
        public static string TryGetValue(dynamic property)
        {
		    try
		    {
        	    return property.Value;
		    }
		    catch
		    {
		    	return null;
		    }
        }
        
        public static bool PerformReplacement(string text, Func<string, string> replacer, Action<string> setResult)
        {
	        string result;
	        bool doReplacement = PerformReplacement(text, replacer, out result);
            if (doReplacement)
                setResult(result);
            return doReplacement;
        }
        
        public static bool PerformReplacement(string text, Func<string, string> replacer, out string result)
        {
	        if (replacer == null)
	        	throw new OfficeException("PerformReplacement failed due to Func<String, String> replacer == null");

            // Skip search and replace if no text is provided
            if (text == null)
            {
	            result = null;
	            return false;
            }

            bool doReplacement = false;
            for (int pos = text.IndexOf('<'); pos >= 0; pos = text.IndexOf('<', pos + 1))
            {
                int end = text.IndexOf('>', pos + 1);
                if (end < 0)
                	break;
                
                // Text between the brackets, e.g. "a<b>c" with pos 1 and end 3 gives "b".
                string post = text.Substring(pos + 1, end - pos - 1);
                if (post.Length == 0)
                {
                    // Empty expression: skip past it so the loop does not get
                    // stuck on the same position.
                    doReplacement = true;
                    // An empty "<>" is left in place but still counts as a replacement.
                    pos = end;
                    continue;
                }

                string replaceWith = replacer(post);
                doReplacement = true;
                text = text.Remove(pos, end - pos + 1);
                if (replaceWith == null)
                	pos--;
                else
               	{
                	text = text.Insert(pos, replaceWith);
                    // Moves pos to the last inserted character so the next search starts after the
                    // replacement and never rescans inserted text.
                    pos += replaceWith.Length - 1;
				}
				// Stops once no character can follow pos, so the next IndexOf start index stays
				// within the string.
				if (pos >= text.Length - 1)
					break;
            }
            
            result = text;
			return doReplacement;

        }
		
		/// <summary>
		/// Release a COM object and set it to null.
		/// </summary>
		/// <param name="ref">Object to release and nil.</param>
		public static void FreeAndNil<T>(ref T @ref)
			where T : class
		{
			if (@ref == null)
				return;

			// Arrays must go through the array overload so each element is released.
			if (@ref is Array)
				throw new OfficeException("Invalid free and nil");

			try
			{
				(@ref as IDisposable)?.Dispose();
			}
			catch
			{ }

			try
			{
				if (Marshal.IsComObject(@ref))
					Marshal.ReleaseComObject(@ref);
			}
			catch
			{ }

			@ref = null;
		}
		
		public static void FreeAndNil<T>(ref T[] @ref)
			where T: class
		{
			if (@ref == null || @ref.Length == 0)
				return;

            foreach (var reference in @ref)
            {
                // foreach variables cannot be passed by ref, so a copy is released; the array
                // slots themselves are not cleared.
                T cpyRef = reference;
				FreeAndNil<T>(ref cpyRef);
            }
			// Only the caller's reference is cleared, not the elements.
			@ref = null;
		}
		
        public static void QuitPowerPoint(Application application)
        {
			uint processId = 0;
		    // The process is resolved before Quit, while the window handle is still valid.
		    GetWindowThreadProcessId(new IntPtr(application.HWND), out processId);
		    Process powerPointProcess = Process.GetProcessById((int)processId);
		    
			//Calling Quit will only dispose the Powerpoint Application, the Powerpoint process 
			//however is usually still alive even tho the user closes the document.
            //This means that the lock that the file holds usually will last until the process exits,
            //usually NOT when the application is closed.
			application.Quit();

		    //Only the process found through GetWindowThreadProcessId is killed.
    		//the .HasExited bit is just to avoid an pointless exception
			if (!powerPointProcess.HasExited)
		    	powerPointProcess.Kill();
        }
        
        public static Process GetExcelProcess(Microsoft.Office.Interop.Excel.Application excel)
        {
			uint processId = 0;
		    GetWindowThreadProcessId(new IntPtr(excel.Hwnd), out processId);
		    return Process.GetProcessById((int)processId);
		}
		
		public static Process GetProcessFromWindowHandle(int hwnd)
		{
			uint processId = 0;
			GetWindowThreadProcessId(new IntPtr(hwnd), out processId);
		    return Process.GetProcessById((int)processId);
		}
		
		public static void PerformFullGarbageCollection()
		{
			GC.Collect();
			// Objects with finalizers (such as COM wrappers) are only reclaimed by the second
			// collection, after their finalizers have run.
			GC.WaitForPendingFinalizers();
			GC.Collect();
		}
		
		public static void StartPolling(
            object lifeTime,
            Func<bool> haveCondition, 
            Action onSuccess,
            Action<Exception> onError = null,
            uint periodInMillis = 100)
		{
			if (haveCondition == null)
				throw new OfficeException("StartPolling failed due to Func<Boolean> haveCondition == null");

			Timer timer = null;
			var @lock = new object();
			// Holding the lock while the timer is created makes a first callback, which starts at
			// once with due time 0, skip its run until timer has been assigned.
			lock (@lock)
			{
				// Create until we are done
				timer = new Timer(delegate(object state) {
					bool gotLock = false;
					try
					{
						// TryEnter rather than Enter so overlapping ticks skip instead of queuing
						// behind a slow condition check.
						Monitor.TryEnter(@lock, ref gotLock);
						
						//bail out if the lock is held elsewhere, or
						//if the timer has already been released.
						if (!gotLock || timer == null)
							return;
						
						bool haveResult = haveCondition();
						if (!haveResult)
							return;
							
						// The timer is disposed before onSuccess, so success is reported at most
						// once by a running check.
						Utils.FreeAndNil(ref timer);
						if (onSuccess != null)
							onSuccess();
					}
					catch (Exception e)
					{
						// Any exception from the condition or onSuccess also stops polling.
						Utils.FreeAndNil(ref timer);
						try
						{
							if (onError != null)
								onError(e);
						}
						catch {}
					}
					finally
			        {
	
						if (gotLock)
							Monitor.Exit(@lock);
	                }
				},
				lifeTime,//state
				0, (int)periodInMillis);
			}
		}
		
	}
}
