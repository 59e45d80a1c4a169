namespace BufferAcquisition
{
    using System;
    using System.Linq;
    using System.IO;

    /// <summary>
    /// A class which provides methods to write and read buffer images to and from a 
    /// file. It gives options to write in varying formats such as as raw,tiff uncompressed
    /// and and lzw compressed tiff.
    /// </summary>
    internal class FileIO
    {
        /// <summary>
        /// Managed Buffer Interface object
        /// </summary>
        ManagedBufferInterface m_ManBufIn;

        /// <summary>
        /// Write Options..Image file writing options..
        /// </summary>
        WriteOptions m_Options;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="bufInterface">Managed Buffer Interface object</param>
        public FileIO(ManagedBufferInterface bufInterface)
        {
            // The options field is not set here, so writes use the enum's default value until
            // WriteOptions is assigned.
            m_ManBufIn = bufInterface;         
        }

        /// <summary>
        /// Write Options..This property can be used to set the options to be used while
        /// writing
        /// </summary>
        public WriteOptions WriteOptions
        {
            // No checking is done on the value; it is handed to the buffer interface unchanged on
            // each write.
            get { return m_Options; }
            set { m_Options = value; }   
        }

        /// <summary>
        /// Write a buffer to a file
        /// </summary>
        /// <param name="fileName">Image file name including path </param>
        /// <param name="bufferNumber">Buffer Number to be written</param>
        public void WriteBuffer(String fileName, UInt32 bufferNumber)
        {
            // A single buffer is written as a sequence of length one, so both paths share the same
            // options and error handling.
            WriteBuffers(fileName, bufferNumber, 1);
        }         

        /// <summary>
        /// Write buffers..Should be used in the case of sequenece acquisition.In case of TIF,LZW
        /// a single file will have more than one frame
        /// </summary>
        /// <param name="fileName">Name of the file along with the project path</param>
        /// <param name="startBufNumber">Starting Buffer Number to write</param>
        /// <param name="numBuffers">Total number of buffers to be written starting from start buffer
        /// number</param>
        public void WriteBuffers(String fileName, UInt32 startBufNumber, UInt32 numBuffers)
        {
            // The write options are cast to a raw unsigned value, so any numeric enum value,
            // defined or not, reaches the buffer interface.
            try
            {
                m_ManBufIn.WriteSeqBuffer(fileName, startBufNumber, numBuffers, (UInt32)m_Options);
            }
            catch (ArgumentOutOfRangeException aEx) { throw aEx; }
            catch (OutOfMemoryException oOfEx) { throw oOfEx; }
            catch (ArgumentException argEx) { throw argEx; }
            catch (ApplicationException apEx) { throw apEx; }
            catch (IOException ioEx) { throw ioEx; }            
        }

        /// <summary>
        /// Read a file into the buffer..This interface can be used to read back an image which has
        /// been written using this DLL or some other application.Please check the board specific guide
        /// for images supported.
        /// </summary>
        /// <param name="fileName">Image file to be read, name should include file path</param>
        /// <param name="startBufferNumber">Buffer Number where this image should be read into,
        /// this parameter is not used for TIF,LZW images</param>
        /// <param name="numBuffers">Total Number of buffers after starting from start buffer number. This
        /// parameter is not used for TIF,LZW images </param>
        public void ReadFiles(String fileName, UInt32 startBufferNumber, UInt32 numBuffers)
        {
            // The existence check runs before the buffer interface is called, so a missing file is
            // always reported as an IOException naming the path.
            if (!File.Exists(fileName)) 
            {
                throw new IOException("File " + fileName + " could not be found."); 
            }
           
            try
            {
                // For TIF and LZW files the start buffer and count are ignored, according to the
                // summary above.
                m_ManBufIn.ReadBuffers(fileName, startBufferNumber, numBuffers);
            }
            catch (ArgumentException argEx) { throw argEx; }
            catch (OutOfMemoryException oOfEx) { throw oOfEx; }
            catch (ApplicationException apEx) { throw apEx; }
            catch (IOException ioEx) { throw ioEx; }
        }

    }
}
