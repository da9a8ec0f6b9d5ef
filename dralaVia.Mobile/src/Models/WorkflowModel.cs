/*
 * Wraps one group of workflow steps sorted by priority, together with the group's display name and
 * a display order in which the security coordination group takes slot 6.
 */
using System.Linq;
using belvaRix.Contracts.Enum;
using belvaRix.Contracts.Interfaces;
using Autofac;

namespace dralaVia.Mobile.Models
{
    public class WorkflowModel
    {
        public WorkflowModel(IGrouping<int, IEtapeWorkflow> etapeWorkflows)
        {
            EtapeWorkflows = etapeWorkflows.OrderBy(i => i.Priorite).ToArray();

            var key = etapeWorkflows.Key;

            GroupName = ((EtapeGroupeEnum)key).GetString();

            if (key == (int)EtapeGroupeEnum.CoordinationSecurite)
            {
                Order = 6;
            }
            else
            {
                // Keys above 5 move up by one to leave slot 6 free; for example, key 6 becomes 7
                // and key 3 stays 3.
                Order = key > 5 ? key + 1 : key;
            }

            Key = key;
        }

        public IEtapeWorkflow[] EtapeWorkflows { get; }

        public string GroupName { get; }

        public int Order { get; }

        public int Key { get; }
    }
}
