/*
 * Business layer for the system placard: add, update and a parameterless fetch, each forwarded to
 * the data layer. Add and Update return the data layer's bool.
 */
using ObteVel.Common;
using ObteVel.Model;

namespace ObteVel.BLL
{
	/// <summary>
	/// SystemPlacardBLL
	/// </summary>
	public class SystemPlacard
	{
		private readonly DAL.SystemPlacard dal=new DAL.SystemPlacard();
		public SystemPlacard()
		{}
		#region  BasicMethod

		/// <summary>
		/// 增加一条数据
		/// </summary>
		public bool Add(ObteVel.Model.SystemPlacard model)
		{
			return dal.Add(model);
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public bool Update(ObteVel.Model.SystemPlacard model)
		{
			return dal.Update(model);
		}


		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public ObteVel.Model.SystemPlacard GetModel()
		{	
			// Takes no id, so the data layer decides which placard it returns.
			return dal.GetModel();
		}
		#endregion  BasicMethod
	}
}
