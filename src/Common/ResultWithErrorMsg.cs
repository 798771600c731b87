/*
 * Carries a result together with error messages and a separate HasError flag; the static Create
 * methods fill both.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Common
{
    public struct ResultWithErrorMsg<T>
    {
        public T Result { get; set; }

        public string ErrorMessage
        {
            get
            {
                if (ErrorMessageList == null)
                    return "";
                // Joins the non-empty messages, each ending with a line break; a null list gives
                // an empty string.
                var builder = new StringBuilder();
                foreach (var s in ErrorMessageList)
                {
                    if (!string.IsNullOrEmpty(s))
                    {
                        builder.AppendLine(s);
                    }
                }

                return builder.ToString();
            }
            set
            {
                // Replaces the list with one holding only value; the old list is emptied first,
                // which also empties it for any copy of this struct that still shares it.
                ErrorMessageList?.Clear();
                ErrorMessageList = new List<string> { value };
            }
        }

        public List<string> ErrorMessageList { get; set; }

        public bool HasError { get; set; }
    }

    public static class ResultWithErrorMsg
    {
        public static ResultWithErrorMsg<T> Create<T>(T data, string error = null)
        {
            var result = new ResultWithErrorMsg<T>();

            result.Result = data;
            if (!string.IsNullOrEmpty(error))
            {
                result.ErrorMessage = error;
                result.HasError = true;
            }
            return result;
        }

        public static ResultWithErrorMsg<T> Create<T>(T data, IEnumerable<string> errors)
        {
            var result = new ResultWithErrorMsg<T>();

            result.Result = data;
            // Any non-null sequence sets HasError, even an empty one, which then gives an empty
            // ErrorMessage.
            if (errors != null)
            {
                result.ErrorMessageList = errors.ToList();
                result.HasError = true;
            }
            return result;
        }
    }
}
