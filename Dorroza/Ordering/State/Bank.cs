/*
 * Holds an open bank's fixed opening data: id, opening amount, open time, owner employee and
 * optional till. It also holds the device that currently owns the bank, which is the only value
 * reassigned after construction.
 */
using System;
using Dorroza.State;

namespace Dorroza.Ordering.State
{
    internal class Bank : IBank
    {
        private bool _closed;
        private decimal? _closedByEmployeeId;
        private DateTimeOffset? _closedTime;
        private decimal? _closingAmount;
        private readonly Guid _id;
        private readonly decimal _openingAmount;

        private readonly DateTimeOffset _openTime;
        private decimal? _overShort;
        private readonly Guid _ownerEmployeeId;

        private Guid _owningDeviceId;
        private readonly Guid? _tillId;

        internal Bank(Guid id, DateTimeOffset openTime, decimal openingAmount, Guid? tillId,
            Guid ownerEmployeeId, Guid deviceId)
        {
            _id = id;
            _openingAmount = openingAmount;
            _openTime = openTime;
            _ownerEmployeeId = ownerEmployeeId;
            _owningDeviceId = deviceId;
            _tillId = tillId;
        }

        public Guid Id => _id;
        internal decimal OpeningAmount => _openingAmount;
        internal DateTimeOffset OpenTime => _openTime;

        public Guid OwnerEmployeeId => _ownerEmployeeId;
        public Guid OwningDeviceId => _owningDeviceId;
        public Guid? TillId => _tillId;

        /// <summary>
        /// Moves ownership to another device; the owner employee, till and opening data stay as
        /// they were set at construction.
        /// </summary>
        internal void UpdateOwningDevice(Guid deviceId)
        {
            _owningDeviceId = deviceId;
        }
    }
}
