/*
 * Exposes trigger mode, trigger polarity and software triggering by forwarding each request to the
 * board's buffer interface as raw uint values and casting the results back to the enums. Every
 * method first calls the engine's open-and-setup guard, so calling it before Setup throws
 * InvalidOperationException.
 */
using System;
namespace BufferAcquisition
{
	internal class AcqTrigger
	{
		Board m_Board;

		public AcqTrigger(Board board)
		{
			m_Board = board;
		}
		public void SetTriggerMode(TriggerModes TriggerMode, TriggerPolarity TriggerPolarity)
		{
			m_Board.AcqEngine.CheckBrdOpenAndSetup();
			try
			{
				// Both enums are cast straight to uint, so their numeric values must match what
				// the buffer interface expects.
				m_Board.BufferInterface.SetTriggerMode((uint)TriggerMode, (uint)TriggerPolarity);
			}
			catch (ApplicationException ex)
			{
				throw ex;
			}
		}
		public TriggerModes GetTriggerMode()
		{
			m_Board.AcqEngine.CheckBrdOpenAndSetup();
			try
			{
				return (TriggerModes)m_Board.BufferInterface.GetTriggerMode();
			}
			catch (ApplicationException ex)
			{
				throw ex;
			}
		}
		public TriggerPolarity GetTriggerPolarity()
		{
			m_Board.AcqEngine.CheckBrdOpenAndSetup();
			try
			{
				return (TriggerPolarity) m_Board.BufferInterface.GetTriggerPolarity();
			}
			catch (ApplicationException ex)
			{
				throw ex;
			}
		}
		public void IssueSoftwareTrigger()
		{
			m_Board.AcqEngine.CheckBrdOpenAndSetup();
			try
			{
				m_Board.BufferInterface.IssueSoftwareTrigger();
			}
			catch (ApplicationException ex)
			{
				throw ex;
			}
		}
	}
}
