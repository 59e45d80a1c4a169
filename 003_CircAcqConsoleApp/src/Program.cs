using System;
using System.Drawing;
using System.Collections.Generic;
using System.Threading;
using BufferAcquisition;

namespace CircAcqConsoleApp
{
    class Program
    {
        /// <summary>
        /// Shared stop flag. The key thread clears it, and the frame thread clears it on any result
        /// other than an acquired frame.
        /// </summary>
        private static bool Acquiring = true;
        static CircularAcquisition CirBrd1;
        static CircularAcquisition CirBrd2;

        static void Main(string[] args)
        {
            // Board numbers to open one camera.
            uint MyBrdA1 = 0;               
            uint MyBufs = 10;
            try
            {
                // Create two instances of the CircularAcquisition class.
                CirBrd1 = new CircularAcquisition();
                CirBrd2 = new CircularAcquisition();
                // Each camera will be controlled by a CircularAcquisition 
                // class instant.

                // Open 2x boards.
                CirBrd1.Open(MyBrdA1);
                CirBrd2.Open(MyBrdA1 + 1);

                // Get the board buffer size (width, height, and depth in bytes).
                uint MyBrdSize = CirBrd1.GetBoardInfo(InquireParams.FrameSize);

                // Set the overwrite methods and the setup options.
                CirBrd1.SetOverwriteMethod(OverwriteMethod.Ignore);
                CirBrd2.SetOverwriteMethod(OverwriteMethod.Ignore);
                // The two boards get different counter options because they fill one shared set of
                // buffers.
                CirBrd1.SetSetupOptions(SetupOptions.DisableLastCounter);
                CirBrd2.SetSetupOptions(SetupOptions.DisableFirstCounter);

                // Create (So far, empty) buffers to be filled with images from the cameras.
                List<byte[]> myBufferList = new List<byte[]>((int) MyBufs);
                for (int Idx = 0; Idx < MyBufs; Idx++)
                    myBufferList.Add(new byte[MyBrdSize*2]);

                // Setup the buffers in which the acquired frames will be stored.
                CirBrd1.Setup(myBufferList, MyBufs);
                // Both boards get the same list and count, so buffer numbers refer to the same
                // arrays on either board.
                CirBrd2.Setup(myBufferList, MyBufs);
               
                // To be able to stop acquisition we'll use threads.
                Thread MyThreadStroke = new Thread(new ThreadStart(WaitForKeyStroke));
                Thread MyThreadWaitFrames = new Thread(new ThreadStart(WaitForFrameThread));

                // The frame waiter starts before either board acquires, so it is already waiting
                // when the first frame arrives.
                MyThreadWaitFrames.Start();
            
                // Start Acquisition on Cam1 and Cam2 with the
                // ControlCounterUpdate option.
                CirBrd1.StartAcquisition(AcqControlOptions.ControlCounterUpdate);
                CirBrd2.StartAcquisition(AcqControlOptions.ControlCounterUpdate);

                Console.WriteLine("Press any key to stop acquisition.");
                // After starting Acquisition on both boards the user can press
                // any key to stop acquisition, so this thread is started here.
                MyThreadStroke.Start();
                // Block until the frame thread has aborted both boards, so cleanup in finally does
                // not run under an active wait.
                MyThreadWaitFrames.Join();

                Console.WriteLine("Press any key end the application.");
                Console.ReadKey();
            }
            catch (Exception e)
            {
                  // General error, probably not enough memory or board not
                  // found, cameras not started or not present.
                  Console.WriteLine(e.Message);
            }
            finally
            {
                  // Release resoruces. A board object is null when its constructor threw.
                  CirBrd1?.Cleanup();
                  CirBrd2?.Cleanup();
                  CirBrd1?.Close();
                  CirBrd2?.Close();
            }
        }

        private static void WaitForKeyStroke()
        {
            Console.ReadKey();
            // The loop sees this only after the current wait returns, which can take up to 5000
            // ms.
            Acquiring = false;
        }

        private static void WaitForFrameThread()
        {
            BufferInfo MyBufferInfo = new BufferInfo();
            while (Acquiring)
            {
                // Now we can wait for the frames to be acquired.
                try
                {
                    // Wait for the frame to be completed on the first board,
                    // then wait for the buffers to be completed on the second
                    // board as well.
                    WaitFrameDoneReturns RetVal = CirBrd1.WaitForFrameDone(5000, ref MyBufferInfo);
                    if (RetVal == WaitFrameDoneReturns.FrameAcquired)
                    {
                        // get the bitmap now, it is based on the buffer index.
                        // A copy, so the frame saved below stays whole after its buffer is freed.
                        Bitmap myBitmap = (Bitmap)CirBrd1.GetBufferBitmap(MyBufferInfo.m_BufferNumber).Clone();
                        Console.WriteLine("Pixel[0,0] = {0}", myBitmap.GetPixel(0, 0));
                        Console.WriteLine("Pixel[0,1] = {0}", myBitmap.GetPixel(0, 1));

                        // Free the buffer on board 1.
                        CirBrd1.SetBufferStatus(MyBufferInfo.m_BufferNumber, BufferStatus.Available);
                        // Wait for the second frame and free the buffer on board 2.
                        RetVal = CirBrd2.WaitForFrameDone(5000, ref MyBufferInfo);
                        if (RetVal == WaitFrameDoneReturns.FrameAcquired)
                            CirBrd2.SetBufferStatus(MyBufferInfo.m_BufferNumber, BufferStatus.Available);
                        else
                        {
                            Console.WriteLine("Board 2 returned {0} from WaitForFrameDone.", RetVal);
                            Acquiring = false; // force Acquiring stop.
                        }
                        // This is true only on the pass during which the key was pressed or board 2
                        // failed, so only the last frame from board 1 is saved.
                        if (!Acquiring)
                        {
                            // Save Bitmap for debug
                            myBitmap.Save("temp.png");
                            Console.WriteLine("Bitmap saved to temp.png");
                        }
                    }
                    else if (RetVal == WaitFrameDoneReturns.AcqusitionStopped)
                    {
                        Console.WriteLine("Acquisition was stopped.");
                        // Any result other than an acquired frame ends the loop.
                        Acquiring = false; // force Acquiring stop.
                    }
                    else if (RetVal == WaitFrameDoneReturns.AcqusitionAborted)
                    {
                        Console.WriteLine("Acquisition was aborted.");
                        Acquiring = false; // force Acquiring stop.
                    }
                    else if (RetVal == WaitFrameDoneReturns.CleanupCalled)
                    {
                        Console.WriteLine("Cleanup was called, ending acquisition.");
                        Acquiring = false; // force Acquiring stop.
                    }
                    else
                    {
                        Console.WriteLine("Unknown return value from WaitForFrameDone.");
                        Acquiring = false; // force Acquiring stop.
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    // Any exception ends the loop instead of retrying, and the boards are still
                    // aborted below.
                    Acquiring = false; // force Acquiring stop.
                }
            }

            // Stops acquisition, both boards.
            CirBrd1.AbortAcquisition(AcqControlOptions.ControlCounterUpdate);
            CirBrd2.AbortAcquisition(AcqControlOptions.ControlCounterUpdate);
        }
    }
}
