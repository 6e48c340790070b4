/*
 * Base for networked entity managers: subclasses define add and remove, and GenerateID returns 1,
 * 2, 3 and so on per instance.
 */
using FishNet.Object;

namespace QuavoVan.CoreGameplay {
	public abstract class CoreEntityManager : NetworkBehaviour  {
		private int idCounter;

		public abstract void AddEntity(IArenaEntity entity);
		public abstract void RemoveEntity(IArenaEntity entity);

		protected virtual int GenerateID() {
			return ++idCounter;
		}
	}
}
