/*
 * Reads and writes workflow steps and their expected files through the shared database context,
 * holding the repository lock around each context access. Reads build a new step object per stored
 * row and attach the file rows whose FkIdWorkflow matches its id. Writes replace a step by
 * deleting and committing its old rows, then adding and saving the new ones.
 */
using System.Collections.Generic;
using System.Linq;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model;
using dralaVia.EfCore;
using dralaVia.Mobile.Core.Database.Tables;
using dralaVia.Mobile.Core.Extensions;
using dralaVia.Mobile.Core.Repositories.Base;

namespace dralaVia.Mobile.Core.Repositories
{
	public class WorkflowRepository
		:
		RepositoryBase
	{
		public WorkflowRepository(ApplicationDbContext dbContext)
			: base(dbContext)
		{
		}
		
		public IReadOnlyList<IEtapeWorkflow> All()
		{
			lock (RepositoryLock)
			{
				// ToArray loads all steps first, so each BuildWorkflow call runs its own file
				// query afterwards.
				return Context.EtapeWorkflows.ToArray()
					.Select(BuildWorkflow)
					.ToArray();
			}
		}

		public IEtapeWorkflow OneById(int id)
		{
			lock (RepositoryLock)
			{
				var found = Context.EtapeWorkflows.FirstOrDefault(_ => _.Id == id);
				// Returns null when no step has this id.
				return found == null ? null : BuildWorkflow(found);
			}
		}
		
		public T FullInsertUpdate<T>(T wf)
			where T : IEtapeWorkflow
		{
			// The step and its expected files are replaced; a step whose file list is null is
			// stored without files.
			DeleteById(wf.Id);
			var files = wf.Fichiers?.Select(_ => new Table_EtapeWorkflowFichierAttendu(_)
				{
					FkIdWorkflow = wf.Id
				})
				.ToArray();

			lock (RepositoryLock)
			{
				Context.EtapeWorkflows.Add(new Table_EtapeWorkflow(wf));
				if (files != null)
					Context.EtapeWorkflowFichierAttendus.AddRange(files);
				Context.SaveChanges();
			}

			return wf;
		}

		private int DeleteById(int id)
		{
			lock (RepositoryLock)
			{
				// The returned count adds rows removed from both tables.
				var result = Context.EtapeWorkflowFichierAttendus.RemoveRange(_ => _.FkIdWorkflow == id);
				result += Context.EtapeWorkflows.RemoveRange(_ => _.Id == id);
				Context.SaveChanges();
				return result;
			}
		}

		private IEtapeWorkflow BuildWorkflow(IEtapeWorkflow wf)
		{
			var files = Context.EtapeWorkflowFichierAttendus.Where(_ => _.FkIdWorkflow == wf.Id)
				.ToArray()
				.Select(b => new EtapeWorkflowFichierAttendu(b))
				.ToArray();
			var result = new EtapeWorkflow(wf);
			if (files != null && files.Any())
			{
				result.Fichiers.AddRange(files);
			}

			return result;
		}
	}
}
