using System;
using DataAccess;

namespace WindowsInterface
{
    /// <summary>
    /// The customer card that the search results open to add a customer: the quick customer entry,
    /// with the searched text as the name and the current user's POS customer parent account.
    /// </summary>
    public class CustomerCard : Cards.EasyAddCust
    {
        public CustomerCard(string name)
            : base(AccDataAccess.POS.GetDefCustParentAccFromPosConfig_FromCash(BaseClass.GetCurrentUserInfo().m_Guid), false, false, false, 0)
        {
            nameTextBox.Text = name;
            this.Text = "بطاقة عميل";
        }
    }
}
