/*
 * Contract for objects that advance their state through a parameterless Update.
 */
namespace Spine {
	public interface IUpdatable {
		void Update ();
	}
}
