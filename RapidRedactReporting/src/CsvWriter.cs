using OCL_Logging;
using OCL_Persist;
using RapidRedactShared;
using System;
using System.IO;
using System.Text;

namespace RapidRedact.Reporting
{
	///<summary>Writes CSV files.</summary>
	///<remarks>Should be used within a 'using' block.</remarks>
	public class CsvWriter : IDisposable
	{
		///<summary>Create an instance.</summary>
		///<param name="destination">Stream to write to.</param>
		public CsvWriter(Stream destination)
		{
			// The StreamWriter owns the stream; Dispose closes it, and with it the caller's
			// stream.
			Initialise(new StreamWriter(destination));
		}
		

		///<summary>Create an instance.</summary>
		///<param name="destination">Place to write to.</param>
		public CsvWriter(TextWriter destination)
		{
			Initialise(destination);
		}
		
		
		///<summary>Initialise this instance.</summary>
		///<param name="dest">Place to write to.</param>
		///<exception cref="ArgumentNullException">If <paramref name="dest"/> is <b>null</b>.</exception>
		private void Initialise(TextWriter dest)
		{
			this.dest = dest;
			atStartOfLine = true;
		}

		
		///<summary>Write the value to output.</summary>
		///<param name="value">Value to write.</param>
		public void WriteValue(string value)
		{
			// A separator goes before every value except the first on a line, so no trailing comma
			// is written.
			if (!atStartOfLine)
			{
				dest.Write(",");
			}

			// A null value writes an empty unquoted field. An empty string is written as a quoted
			// "" instead.
			if (value == null)
			{
				atStartOfLine = false;
				return;
			}

			StringBuilder sb = new StringBuilder();
			bool containsSeparator = false;

			foreach (char c in value)
			{
				// double any quotes
				switch (c)
				{
					// Quotes are doubled and force quoting, so a value of a"b is written as
					// "a""b".
					case '\"':
						sb.Append(c);
						sb.Append(c);
						containsSeparator = true;
						break;
					case ',':
					case '\r':
					case '\n':
						sb.Append(c);
						containsSeparator = true;
						break;
					default:
						sb.Append(c);
						break;
				}
			}

			// Blank fields need to be quoted too, otherwise they get lost.
			containsSeparator |= sb.Length == 0;

			if (containsSeparator)
			{
				dest.Write("\"" + sb.ToString() + "\"");
			}
			else
			{
				dest.Write("" + sb.ToString());
			}

			atStartOfLine = false;
		}


		///<summary>Write the value to output.</summary>
		///<param name="value">Value to write.</param>
		public void WriteValue(int value)
		{
			WriteValue(value.ToString());
		}
		
		
		///<summary>Write the values to output.</summary>
		///<param name="values">Values to write.</param>
		public void WriteValue(string[] values)
		{
			foreach (string st in values)
			{
				WriteValue(st);
			}
		}

		
		///<summary>End a line.</summary>
		public void WriteLine()
		{
			dest.WriteLine();
			atStartOfLine = true;
		}
		
		
		///<summary>Write a value to a new line.</summary>
		///<param name="value">Value to write.</param>
		public void WriteLine(string value)
		{
			WriteValue(value);
			WriteLine();
		}

		
		///<summary>Write a value to a new line.</summary>
		///<param name="value">Value to write.</param>
		public void WriteLine(int value)
		{
			WriteLine(value.ToString());
		}

		
		///<summary>Write values to a new line.</summary>
		///<param name="values">Value to write.</param>
		public void WriteLine(string[] values)
		{
			WriteValue(values);
			WriteLine();
		}
		
		
		#region IDisposable Members


        ///<summary>Normal Dispose. Provided due to code analysis warning that <see cref="Dispose()"/> should be overridden.</summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}


		///<summary>Provided to prevent warning about needing this function.</summary>
		///<param name="disposing">See .NET Dispose pattern.</param>
		private void Dispose(bool disposing)
		{
			if (!disposed)
			{
				if (disposing)
				{
					// Ends any partial line so the file always finishes with a newline before the
					// writer is closed.
					if (!atStartOfLine)
					{
						WriteLine();
					}

					// Closing the TextWriter also closes the stream it was built on.
					dest.Close();
				}

				disposed = true;
			}
		}

		
		///<summary>Finalizer.</summary>
		~CsvWriter()
		{
			// The finalizer only marks the instance disposed; it never touches the writer, which
			// may already have been finalized.
			Dispose(false);
		}
		#endregion


		/// <summary>
		/// Destination for output.
		/// </summary>
		private TextWriter dest;

		/// <summary>
		/// Whether we're at the beginning of a new line.
		/// </summary>
		private bool atStartOfLine;

		/// <summary>
		/// Whether <see cref="Dispose()"/> has been called.
		/// </summary>
		private bool disposed = false;
	}
}
