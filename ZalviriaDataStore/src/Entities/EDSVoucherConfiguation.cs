/*
 * Holds a series code with two Boolean flags, IsSendEmail and IsSendSms. All three are settable
 * and default to zero and false until assigned, and nothing here acts on the flags.
 */
using System;

namespace Zalviria.Data.Store.Entities
{
    public class EDSVoucherConfiguation
    {
        private Int64 _SeriesCode;
        private Boolean _IsSendEmail;
        private Boolean _IsSendSms;

        public Int64 SeriesCode { get { return _SeriesCode; } set { _SeriesCode = value; } }
        public Boolean IsSendEmail { get { return _IsSendEmail; } set { _IsSendEmail = value; } }
        public Boolean IsSendSms { get { return _IsSendSms; } set { _IsSendSms = value; } }

        public EDSVoucherConfiguation()
        {
        }
    }
}
