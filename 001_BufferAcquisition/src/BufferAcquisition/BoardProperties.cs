using System;

namespace BufferAcquisition
{
	/// <summary>
	/// Reads the board properties once, at construction, so later changes on the board are not seen
	/// through this object.
	/// </summary>
	public class BoardProperties
	{
		private ManagedBufferInterface	m_bufin;
		private ManagedBufferInterfaceProperties m_properties;

		public BoardProperties(ManagedBufferInterface bufin)
		{
			m_bufin = bufin;

			m_properties = bufin.GetProperties();
		}

		/// <summary>
		/// test bits in member properties
		/// </summary>
		/// <param name="trait">Which bit to test</param>
		/// <returns></returns>
		public bool Test(Trait trait)
		{
			// Forwards to the property bit set read at construction.
			return m_properties.Test(trait);
		}

		/// <summary>
		/// Interface Type property
		/// </summary>
		/// <returns></returns>
		public InterfaceType InterfaceType
		{
			get { return m_properties.InterfaceType(); }
		}

		/// <summary>
		/// VFG number property
		/// </summary>
		/// <returns></returns>
		public uint VfgNumber
		{
			get { return m_properties.VfgNumber(); }
		}

		/// <summary>
		/// Board model name property
		/// </summary>
		/// <returns></returns>
		public string ModelName
		{
			get { return m_properties.ModelName(); }
		}

		/// <summary>
		/// Board model family property
		/// </summary>
		/// <returns></returns>
		public string FamilyName
		{
			get { return m_properties.FamilyName(); }
		}
	}
}
