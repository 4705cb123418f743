// The result store that the calling program hands to the evaluator; the library declares it and the caller implements it.
using System;
using System.Collections.Generic;

namespace CommandInterfaces
{
    /// <summary>
    /// The calling program's store of named results, grouped by category.
    /// </summary>
    public interface IResultContext
    {
        /// <summary>
        /// The names of the results stored in the category.
        /// </summary>
        List<string> GetListOfResultNames(string category);

        /// <summary>
        /// The results stored in the category, each an IResultsComposite.
        /// </summary>
        List<object> GetListOfResultItems(string category);

        /// <summary>
        /// The value of the result with the given id in the category.
        /// </summary>
        object GetResultObject(int index, string category, Guid id);

        /// <summary>
        /// True when text begins with the name of a result stored in the category, matched as a
        /// whole name. The result's value is then put in result and the name's length in length.
        /// </summary>
        bool FindResultObjectByName(string text, string category, ref object result, ref int length);
    }

    /// <summary>
    /// One result held by an IResultContext.
    /// </summary>
    public interface IResultsComposite
    {
        /// <summary>
        /// The id that GetResultObject looks the result up by.
        /// </summary>
        Guid ResultItemID { get; }
    }

    /// <summary>
    /// The names of the result categories.
    /// </summary>
    public static class ResultIDFactory
    {
        /// <summary>
        /// Named values that formulas read by name.
        /// </summary>
        public const string ParameterResultID = "Parameter";

        /// <summary>
        /// Data vectors (spectra).
        /// </summary>
        public const string DataVectorResultID = "DataVector";
    }
}
