/*
 * Holds one approval action as plain settable properties: Type and Code, the user's email and
 * name, the action time, the device, remarks and a boolean ApprovedType flag. The empty
 * constructor leaves strings null, Code 0, ApprovedType false and ActionTime at DateTime.MinValue.
 */
using System;

namespace Zalviria.Data.Store.Entities
{
    public class EDSApprovalInfo
    {
        #region "Constructor"

        public EDSApprovalInfo()
        {
        }

        #endregion "Constructor"

        #region "Properties"

        /// <summary>
        /// Type is a byte, so only values from 0 to 255 fit.
        /// </summary>
        private byte _Type;

        public byte Type
        {
            get { return _Type; }
            set { _Type = value; }
        }

        private string _UserEmailID;

        public string UserEmailID
        {
            get { return _UserEmailID; }
            set { _UserEmailID = value; }
        }

        private long _Code;

        public long Code
        {
            get { return _Code; }
            set { _Code = value; }
        }

        private DateTime _ActionTime;

        public DateTime ActionTime
        {
            get { return _ActionTime; }
            set { _ActionTime = value; }
        }

        private bool _ApprovedType;

        public bool ApprovedType
        {
            get { return _ApprovedType; }
            set { _ApprovedType = value; }
        }

        /// <summary>
        /// The Username property reads and writes the _UserName field. The names differ only in
        /// case.
        /// </summary>
        private string _UserName;

        public string Username
        {
            get { return _UserName; }
            set { _UserName = value; }
        }

        private string _Device;

        public string Device
        {
            get { return _Device; }
            set { _Device = value; }
        }

        private string _Remarks;

        public string Remarks
        {
            get { return _Remarks; }
            set { _Remarks = value; }
        }

        #endregion "Properties"
    }
}
