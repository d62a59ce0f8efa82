/*
 * Represents one named setting keyed by CompanyID and GroupCode, with a DSParameterType and a
 * string Value. The value is held as text whatever the Type is.
 */
using System;
using Zalviria.Data.Store.Enumerations;

namespace Zalviria.Data.Store.Entities
{
    public class EDSParameter
    {
        public EDSParameter()
        {
        }

        private long companyID;
        public long CompanyID
        {
            get { return companyID; }
            set { companyID = value; }
        }

        private long groupCode;
        public long GroupCode
        {
            get { return groupCode; }
            set { groupCode = value; }
        }

        private DSParameterType type;
        public DSParameterType Type
        {
            get { return type; }
            set { type = value; }
        }

        private string name;
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// The field is named parameterValue rather than value, which keeps it apart from the
        /// setter's implicit value parameter.
        /// </summary>
        private string parameterValue;
        public string Value
        {
            get { return parameterValue; }
            set { parameterValue = value; }
        }
    }
}
