/*
 * A list of accounts carrying a read-only name; the given accounts are copied in when it is
 * constructed.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Model.Accounts
{
    [ExcludeFromCodeCoverage]
    public class AccountGroup : List<Account>
    {
        public AccountGroup(string name, IEnumerable<Account> accounts)
            : base(accounts)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
