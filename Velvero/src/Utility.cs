/*
 * Supplies two helpers: xString, a mutable text value wrapping a public StringBuilder, and xTask,
 * which runs a function on a pool thread and returns a delegate that collects its result. xString
 * converts implicitly to and from string. Every xString constructor and Append overload writes
 * into the same Builder field. The params object[] Append is the one that sends each element to a
 * typed StringBuilder.Append call. The static IsNullOrWhiteSpace, IsDBNull and ToString helpers
 * need no instance. In xTask, the queued work item and the returned delegate share one lock object
 * and the captured result, error and completed flag, so the delegate can be called at any time
 * after Start.
 */
using System;
using System.Text;

namespace Velvero
{
    //--------------------------------------------------------------------------------
	// xString 클래스는 스트링을 다루는데 필요한 각종 유틸리티 스토커입니다.
	//--------------------------------------------------------------------------------
    public sealed class xString
	{
		//--------------------------------------------------------------
		// 문자열 인스턴스
		//--------------------------------------------------------------
		public StringBuilder Builder = new StringBuilder();

		#region UTILITY
		/// <summary>
		/// Returns true for null, for an empty string, and for text that Trim reduces to empty:
		/// three spaces give true, and " a " gives false. Trim is reached only after null is ruled
		/// out, so null never throws.
		/// </summary>
		public static bool IsNullOrWhiteSpace(string Value)
		{
			if (Value == null)
				return true;

			if (Value == string.Empty)
				return true;

			if (Value.Trim() == string.Empty)
				return true;

			return false;
		}

		/// <summary>
		/// Applies the same three checks as IsNullOrWhiteSpace, so it returns the same answer for
		/// every input. It takes a string, so it never sees DBNull.Value itself.
		/// </summary>
		public static bool IsDBNull(string Value)
		{
			if (Value == null)
				return true;

			if (Value == string.Empty)
				return true;

			if (Value.Trim() == string.Empty)
				return true;

			return false;
		}
		#endregion

		#region OPERATOR
		//--------------------------------------------------------------
		// 문자열로 변환연산자
		//--------------------------------------------------------------
		public static implicit operator string(xString Value)
		{
			// A null xString throws NullReferenceException here instead of converting to null.
			return Value.Builder.ToString();
		}

		public static implicit operator xString(string Value)
		{
            // The single-string constructor is the exact match and wins over the params overloads.
            // A null string leaves the builder empty, because StringBuilder.Append ignores a null
            // string.
            return new xString(Value);
		}
		#endregion

		#region STATIC FUNCTION

		//--------------------------------------------------------------
		// 문자열로 변환
		//--------------------------------------------------------------
        public static string ToString(params string[] Values)
		{
			StringBuilder Builder = new StringBuilder();
			foreach (var Value in Values)
			{
				Builder.Append(Value);
			}

			return Builder.ToString();
		}

		//--------------------------------------------------------------
		// 문자열로 변환
		//--------------------------------------------------------------
		public static string ToString(params object[] values)
		{
			// Each element goes through StringBuilder.Append(object), which writes ToString() of
			// non-null values and nothing for null. The instance Append(params object[]) instead
			// writes the word null.
			StringBuilder Builder = new StringBuilder();
			foreach (var value in values)
			{
				Builder.Append(value);
			}

			return Builder.ToString();
		}
		#endregion

		#region CONSTRUCTOR

		//--------------------------------------------------------------
		// 생성자
		//--------------------------------------------------------------
		public xString()
        {
        }

        //--------------------------------------------------------------
        // 생성자
        //--------------------------------------------------------------
        public xString(params object[] Values)
        {
            // Values is already an object[], so this binds to Append(params object[]) and each
            // null element becomes the text null. new xString("a", 1, null) holds "a1null".
            Append(Values);
        }

		//--------------------------------------------------------------
		// 생성자
		//--------------------------------------------------------------
		public xString(params int[] Values)
		{
			Append(Values);
		}

        //--------------------------------------------------------------
        // 생성자
        //--------------------------------------------------------------
        public xString(params string[] Values)
		{
			// Binds to Append(params string[]), where a null element adds nothing, unlike the
			// object constructor above.
			Append(Values);
		}

        //--------------------------------------------------------------
        // 생성자
        //--------------------------------------------------------------
        public xString(string Value)
        {
            Builder.Append(Value);
        }
		#endregion

		#region PUBLIC FUNCTION

		//--------------------------------------------------------------
		// Builder 초기화
        //--------------------------------------------------------------
        public void Clear()
		{
			// Setting Length to zero empties the text but keeps the builder's allocated capacity.
			Builder.Length = 0;
		}

		//--------------------------------------------------------------
		// string 추가
		//--------------------------------------------------------------
		public void Append(string Value)
		{
			Builder.Append(Value);
		}

		//--------------------------------------------------------------
		// char 추가
		//--------------------------------------------------------------
		public void Append(char Value)
		{
			Builder.Append(Value);
		}

		//--------------------------------------------------------------
		// byte 추가
		//--------------------------------------------------------------
		public void Append(byte Value)
		{
			Builder.Append(Value);
		}

		//--------------------------------------------------------------
		// short 추가
		//--------------------------------------------------------------
		public void Append(short Value)
		{
			Builder.Append(Value);
		}

		//--------------------------------------------------------------
		// ushort 추가
		//--------------------------------------------------------------
		public void Append(ushort Value)
		{
			Builder.Append(Value);
		}

		//--------------------------------------------------------------
		// int 추가
		//--------------------------------------------------------------
		public void Append(int Value)
		{
			Builder.Append(Value);
		}

		//--------------------------------------------------------------
		// uint 추가
		//--------------------------------------------------------------
		public void Append(uint Value)
		{
			Builder.Append(Value);
		}


		//--------------------------------------------------------------
		// long 추가
		//--------------------------------------------------------------
		public void Append(long Value)
		{
			Builder.Append(Value);
		}

		//--------------------------------------------------------------
		// ulong 추가
		//--------------------------------------------------------------
		public void Append(ulong Value)
		{
			Builder.Append(Value);
		}

		//--------------------------------------------------------------
		// float 추가
		//--------------------------------------------------------------
		public void Append(float Value)
		{
			// StringBuilder.Append(float) formats with the current culture, so 1.5 may become
			// "1,5" on some systems. The double overload below behaves the same way.
			Builder.Append(Value);
		}

		//--------------------------------------------------------------
		// double 추가
		//--------------------------------------------------------------
		public void Append(double Value)
		{
			Builder.Append(Value);
		}

		//--------------------------------------------------------------
		// object 추가
		//--------------------------------------------------------------
		public void Append(object Value)
		{
			Builder.Append(Value);
		}

        //--------------------------------------------------------------
        // string 추가
        //--------------------------------------------------------------
        public void Append(params string[] Values)
		{
			foreach (var Value in Values)
				Builder.Append(Value);
		}

		//--------------------------------------------------------------
		// int 추가
		//--------------------------------------------------------------
		public void Append(params int[] Values)
		{
			foreach (var Value in Values)
				Builder.Append(Value);
		}

		//--------------------------------------------------------------
		// object 추가
		//--------------------------------------------------------------
		public void Append(params object[] Values)
		{
			// Each element is unboxed to its exact type and passed to the matching
			// StringBuilder.Append overload. The xString branch is needed because xString does not
			// override ToString, so the final Append(object) fallback would write the type name
			// instead of the text. Types not listed, such as bool or enums, reach that fallback
			// and use their own ToString, so true becomes "True".
			foreach (var Value in Values)
			{
				if (Value == null)
					Builder.Append("null");
				else if (Value is xString)
					Builder.Append(((xString)Value).Builder.ToString());
				else if (Value is string)
					Builder.Append((string)Value);
				else if (Value is char)
					Builder.Append((char)Value);
				else if (Value is int)
					Builder.Append((int)Value);
				else if (Value is uint)
					Builder.Append((uint)Value);
				else if (Value is long)
					Builder.Append((long)Value);
				else if (Value is ulong)
					Builder.Append((ulong)Value);
				else if (Value is float)
					Builder.Append((float)Value);
				else if (Value is double)
					Builder.Append((double)Value);
				else if (Value is byte)
					Builder.Append((byte)Value);
				else if (Value is short)
					Builder.Append((short)Value);
				else if (Value is ushort)
					Builder.Append((ushort)Value);
				else
					Builder.Append(Value);
			}
		}
		#endregion
	}

    public class xTask
    {
        public delegate T AsyncTask<T>();


        /// <summary>
        /// The function starts running as soon as Start is called, not when the returned delegate
        /// is first invoked. It runs only once, however many times the delegate is called.
        /// </summary>
        public static AsyncTask<T> Start<T>(AsyncTask<T> function)
        {
            var ret = default(T);
            Exception error = null;

            bool completed = false;
            object sync = new object();
            // The callback sets completed, stores the result and pulses while holding sync, so a
            // waiter that checked completed under the same lock cannot miss the pulse. The function
            // runs on a pool thread (delegate BeginInvoke is not supported on .NET Core). An
            // exception from the function is kept and thrown to every caller, as EndInvoke did.
            System.Threading.ThreadPool.QueueUserWorkItem(State =>
            {
                T Result = default(T);
                // error is written before the lock is taken. The waiter reads it only under the
                // same lock, after seeing completed as true, so the write is visible to it. On
                // failure, Result stays default(T).
                try { Result = function(); } catch (Exception e) { error = e; }
                lock (sync)
                {
                    completed = true;
                    ret = Result;
                    System.Threading.Monitor.PulseAll(sync);
                }
            }, null);

            // The returned delegate blocks the caller until the function finishes, then returns
            // its result, or throws the function's exception. After completion every further call
            // returns the same stored value at once, without running the function again.
            return () =>
            {
                // Monitor.Wait releases sync while blocked and takes it back before returning,
                // which lets the work item enter the lock to set completed and pulse.
                lock (sync)
                {
                    if(completed == false)
                        System.Threading.Monitor.Wait(sync);
                    // ExceptionDispatchInfo keeps the stored exception's original stack trace when
                    // it is thrown again on the calling thread.
                    if(error != null)
                        System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
                    return ret;
                }
            };
        }
    }

}
