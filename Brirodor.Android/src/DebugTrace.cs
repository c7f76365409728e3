/*
 * MvvmCross trace sink whose three overloads all discard their input. The Func overload never
 * calls message, so the text is never built.
 */
using Cirrious.CrossCore.Platform;
using System.Diagnostics;
using System;

namespace Brirodor.Android
{
	public class DebugTrace : IMvxTrace
	{

		public void Trace (MvxTraceLevel level, string tag, Func<string> message)
		{
		}

		public void Trace (MvxTraceLevel level, string tag, string message)
		{
		}

		public void Trace (MvxTraceLevel level, string tag, string message, params object[] args)
		{
		}
	}
}
