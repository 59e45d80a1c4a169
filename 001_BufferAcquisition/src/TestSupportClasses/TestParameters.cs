namespace TestSupportClasses
{
    /// <summary>
    /// Singleton class where we store test-related parameters.
    /// </summary>
    public class TestParameters
    {
        #region Fields
        // Global variables for testing and test classes
        public const uint NumBuffers = 10;
        /// <summary>
        /// Alignment in bytes for the aligned Setup overload.
        /// </summary>
        public const uint Alignment = 4096;
        public const uint BoardNumber = 0;
        /// <summary>
        /// Timeout value passed to the wait calls in the tests.
        /// </summary>
        public const uint Timeout = 3000;

        #endregion
        #region Constructor
        private TestParameters()
        {
      
        }
        #endregion
        #region public

        #endregion
        #region protected

        #endregion
        #region private

      
        #endregion
        #region Static
       
        public static readonly TestParameters TheInstance = new TestParameters();
        #endregion
    }

}
