/*
 * Asynchronously finds similar objects for a camera within a time range, given an image, a face
 * Guid and a minimal score.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts
{
	public interface IEventsSearchService : IDisposable
	{
		Task<List<SimilarObject>> FindAlienFacesAsync(Image image, TimeRange range, float minimalScore, ICameraAdapter camera, Guid faceId);
	}
}
