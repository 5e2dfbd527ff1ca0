/*
 * Checks whether an int is one of an enum type's defined values. Create picks an implementation
 * per enum type. If the values form an unbroken run, the check is a range test between the lowest
 * and highest values; otherwise the full value list is searched. Both implementations read the
 * values through Enum.GetValues cast to int.
 */
namespace Velvero
{
    using System;
    using System.Collections.Generic;
    using Velvero.Linq;

    public abstract class xEnumValidator
    {
        public abstract bool IsValid(int value);

        /// <summary>
        /// An enum with no values makes First throw here.
        /// </summary>
        protected static bool IsContiguous(Type T)
        {
            var values = Enum.GetValues(T).Cast<int>().ToArray();
            var lowest = values.OrderBy(i => i).First();
            var highest = values.OrderByDescending(i => i).First();
            // Builds every integer from lowest to highest, removes the defined values and looks
            // for leftovers. Example: values {0,1,3} give the range 0..3 with 2 left over, so the
            // enum is not contiguous.
            var missingNumber = Enumerable.Range(lowest, highest - lowest + 1).Except(values).Any();
            return !missingNumber;
        }

        private static Dictionary<Type, xEnumValidator> DB = new Dictionary<Type, xEnumValidator>();

        public static xEnumValidator Create(Type T)
        {
            xEnumValidator validator = null;
            // When DB already holds T, that validator is returned without checking IsEnum again.
            if (DB.TryGetValue(T, out validator) == false)
            {
                if (T.IsEnum == false)
                    throw new ArgumentException("enum 타입이 아니다.");

                validator = IsContiguous(T) ? (xEnumValidator)(new xContiguousEnumValidator(T)) : (xEnumValidator)(new xJumbledEnumValidator(T));
            }
            return validator;
        }

        protected xEnumValidator()
        {
        }
    }
    public class xJumbledEnumValidator : xEnumValidator
    {
        private readonly int[] Values;

        public xJumbledEnumValidator(Type T)
        {
            Values = Enum.GetValues(T).Cast<int>().ToArray();
        }

        public override bool IsValid(int value)
        {
            return Values.Contains(value);
        }
    }
    public class xContiguousEnumValidator : xEnumValidator
    {
        private readonly int Highest;
        private readonly int Lowest;

        public xContiguousEnumValidator(Type T)
        {
            var values = Enum.GetValues(T).Cast<int>().ToList();
            Lowest = values.OrderBy(i => i).First();
            Highest = values.OrderByDescending(i => i).First();
        }

        public override bool IsValid(int value)
        {
            // The range is inclusive at both ends, which is exact because IsContiguous found no
            // gaps between them.
            return value >= Lowest && value <= Highest;
        }
    }
}
