using System;
using System.Collections;
using System.Data.OracleClient;

namespace DataAccess
{
    /// <summary>
    /// Plain record for one loan. The four lists are created empty in the constructor, so callers
    /// can add to them without null checks. ArrayList is untyped, so each element must be cast back
    /// when read.
    /// </summary>
    public class LoanNode
    {
        public Guid GUID;
        public int Number;
        public Guid EmpGUID;
        public Guid TypeGUID;
        public Guid ParamGUID;
        public double Value;
        public int CalcType;
        public Guid StartMonth;
        public double MonthPayment;
        public string Notes;

        public ArrayList payments;
        public ArrayList delays;
        public ArrayList installments;
        public ArrayList extraValues;

        public double Mergelastpayment;
        public double closed;
        public DateTime Date;

        public LoanNode()
        {
            payments = new ArrayList();
            delays = new ArrayList();
            installments = new ArrayList();
            extraValues = new ArrayList();
        }
    }

    public class param_loan
    {
        public Guid Param_GUID;
        public double Payment_Value;
        public string Note;
        public double mergelastpayment;
        public double LoanValue;
    }

    // PaymentNode and InstallmentNode are built from their fuller copies in LoanManagement.cs.
#if false
    public class PaymentNode
    {
        public Guid GUID;
        public int Number;
        public Guid LoanGUID;
        public Guid MonthGuid;
        public DateTime Date;
        public double Value;
        public string Notes;
    }

    public class InstallmentNode
    {
        public Guid GUID;
        public int Number;
        public Guid LoanGUID;
        public Guid MonthGUID;
        public double Value;
        public string Notes;
    }
#endif

    public class DelayNode
    {
        public Guid GUID;
        public Guid LoanGUID;
        public Guid EmpGUID;
        public Guid LoanType;
        public DateTime Date;
        public Guid MonthGUID;
        public string Notes;
        public int Number;
    }

    public class DelayInsertNode
    {
        public Guid EmpGUID;
        public Guid LoanGUID;
        public Guid LoanType;
        public Guid MonthGUID;
        public DateTime Date;
        public string Notes;
        public int Number;
    }

    /// <summary>
    /// Month entry for display lists; yearnum and monthnum are kept beside the GUID so callers need
    /// no lookup.
    /// </summary>
    public class MonthNode
    {
        public string Name;
        public string LatinName = "";
        public bool Arabic;
        public Guid GUID;
        public int yearnum;
        public int monthnum;

        /// <summary>
        /// Shows Name when Arabic is set or no LatinName was given, otherwise LatinName. A null
        /// LatinName is not equal to "" and would be returned as null.
        /// </summary>
        public override string ToString()
        {
            if (Arabic || LatinName == "") return Name;
            else return LatinName;
        }
    }
}
