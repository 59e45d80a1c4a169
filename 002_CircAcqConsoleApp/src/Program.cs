using System;
using System.Threading;
using BufferAcquisition;

namespace CircAcqConsoleApp
{
    class Program
    {
        /// <summary>
        /// This flag is shared between threads. The keyboard thread and every other frame status
        /// clear it, and the frame loop stops once it is false.
        /// </summary>
        private static Boolean Acquiring = true;  // used to detect keystrokes and wait for frame done errors
        private static CircularAcquisition CirAcq;  // circular acquisition object

        /// <summary>
        /// Main method
        /// </summary>
        /// <param name="args"></param>
        static void Main(string[] args)
        {
            uint boardNum = 0;  // acquisition board is #0
            // This is the ring of ten buffers, so buffer numbers run from 0 to 9.
            uint numBuffer = 10; // buffer size (number of frames)

            // Cleanup and Close in the finally block run both after a normal stop and after any
            // exception raised during open, setup or start.
            try
            {
                ///////////////////////////////////////////////
                // Open acquisition board   
                ///////////////////////////////////////////////

                // create buffer acquisition object
                CirAcq = new CircularAcquisition();

                // open first acquisition board found
                CirAcq.Open(boardNum);

                ///////////////////////////////////////////////
                // Define setup and operation parameters
                ///////////////////////////////////////////////

                CirAcq.SetOverwriteMethod(OverwriteMethod.Stop);
                CirAcq.SetSetupOptions(SetupOptions.Default);

                // setup done
                CirAcq.Setup(numBuffer);

                Thread KeyboardThread = new Thread(new ThreadStart(WaitForKeyStroke));
                // The frame thread is started before StartAcquisition, so a WaitForFrameDone call
                // is already waiting when the first frame arrives.
                Thread FrameThread = new Thread(new ThreadStart(WaitForFrameThread));

                // Start the frame thread
                FrameThread.Start();

                // Start acquisition on first board in free run mode.
                CirAcq.StartAcquisition(AcqControlOptions.Wait);

                // Ask to press key to stop acquisition, and start the keyboard thread
                Console.WriteLine("Press any key to stop acquisition.");
                // This thread only clears the flag and never touches the board. If the frame loop
                // ends first, this thread stays blocked on ReadKey.
                KeyboardThread.Start();

                // Wait for the WaitFrameDone thread to finish.  It finishes when a keystroke
                // is acquired, or a bad return occurs from WaitFrameDone
                FrameThread.Join();

                Console.WriteLine("Press any key end the application.");

                // pause
                Console.ReadKey();
            }
            catch (Exception error)
            {
                Console.WriteLine(error.Message);
            }
            finally
            {
                ///////////////////////////////////////////////////
                // Cleanup and close
                ///////////////////////////////////////////////////

                // cleanup driver resources (the object is null when its constructor threw)
                CirAcq?.Cleanup();

                // close the circular acquisition object
                CirAcq?.Close();
            }
        }

        /// <summary>
        /// Waits for key stroke. Set Acquiring to false when key is hit.
        /// </summary>
        private static void WaitForKeyStroke()
        {
            Console.ReadKey();
            // Clearing the flag does not interrupt a pending WaitForFrameDone. The frame loop only
            // sees the change after that call returns, which can take up to the 5 second timeout.
            Acquiring = false;
        }

        /// <summary>
        /// Waits for frame to complete. Breaks loop if keystroke detected, or
        /// WaitForFrame returns something other than FrameAcquired.
        /// </summary>
        private static void WaitForFrameThread()
        {
            BufferInfo BuffInfo = new BufferInfo();

            // Wait in a loop for a key to be pressed. Acquisition stops when a key stroke
            // is detected.

            while (Acquiring)
            {
                // Any exception ends the loop rather than retrying. AbortAcquisition below still
                // runs, because it sits outside the loop.
                try
                {
                    // Wait up to 5 seconds for the frame to complete
                    WaitFrameDoneReturns FrameStatus = CirAcq.WaitForFrameDone(5000, ref BuffInfo);

                    if (FrameStatus == WaitFrameDoneReturns.FrameAcquired)
                    {
                        // Only a FrameAcquired return hands over a filled buffer, and its number is in the
                        // range 0 to numBuffer-1. Marking it Available afterwards puts it back in the
                        // ring. A buffer that is never marked stays full and cannot be reused.
                        System.Drawing.Bitmap bitmap = CirAcq.GetBufferBitmap(BuffInfo.m_BufferNumber);
                        // Combo with buffer number ranging from 0 to numbuf-1, wich is 9
                        System.Drawing.Color PixelColor = bitmap.GetPixel(0, 0);
                        // Combo with pixel coordinates between 0,0 up to 799, 599
                        Console.WriteLine("Pixel[0,0] = {0}", PixelColor);
                        // Signal the driver that we are done processing this buffer
                        CirAcq.SetBufferStatus(BuffInfo.m_BufferNumber, BufferStatus.Available);
                    }
                    else if (FrameStatus == WaitFrameDoneReturns.AcqusitionStopped)
                    {
                        Console.WriteLine("Acquisition was stopped.");
                        // Every status other than FrameAcquired ends the loop. No later status is waited for.
                        Acquiring = false;
                    }
                    else if (FrameStatus == WaitFrameDoneReturns.AcqusitionAborted)
                    {
                        Console.WriteLine("Acquisition was aborted.");
                        Acquiring = false;
                    }
                    else if (FrameStatus == WaitFrameDoneReturns.CleanupCalled)
                    {
                        Console.WriteLine("Cleanup was called, ending acquisition.");
                        Acquiring = false;
                    }
                    else
                    {
                        Console.WriteLine("Unknown return value from WaitForFrameDone.");
                        Acquiring = false;
                    }
                }
                catch (Exception error)
                {
                    Console.WriteLine(error.Message);
                    Acquiring = false;
                }
            }

            // Stop acquiring - this might have ended because of an error, or because
            // the user hit a key.
            CirAcq.AbortAcquisition(AcqControlOptions.Wait);
        }
    }
}
