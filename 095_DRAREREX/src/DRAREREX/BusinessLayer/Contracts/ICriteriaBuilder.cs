/*
 * Builds a default criterion or face criteria, from a time and rect string or from a face with a
 * similarity value.
 */
using System;

namespace DRAREREX.BusinessLayer.Contracts
{
	public partial interface ICriteriaBuilder
	{
		ICriterion BuildDefault();
		ICriterion BuildFace(DateTime time, string rect);
		ICriterion BuildFace(FaceId faceImage, int similarity);
		ICriterion BuildFace(string faceImage, int similarity);
	}
}
