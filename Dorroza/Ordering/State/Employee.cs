/*
 * Keeps an employee's banks in insertion order and lets callers look one up by id or take the
 * earliest one added.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dorroza.Ordering.State
{
    internal class Employee : IEmployee
    {
        private readonly List<Bank> _banks = new List<Bank>();
        private readonly Guid _id;

        internal Employee(Guid id)
        {
            _id = id;
        }


        internal int BankCount => _banks.Count;
        public Guid Id => _id;

        internal void AddBank(Bank bank)
        {
            _banks.Add(bank);
        }

        /// <summary>
        /// Returns null when no bank has this id; if ids are duplicated, the first bank added wins.
        /// </summary>
        public IBank? GetBank(Guid bankId)
        {
            return _banks.FirstOrDefault(bank => bank.Id == bankId);
        }

        public IBank? GetFirstBank()
        {
            return _banks.FirstOrDefault();
        }
    }
}
