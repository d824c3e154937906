/*
 * Marks which side, client or server, a message came from.
 */
using DrameVex;
using WeldaNex;

namespace CalmeFen {
	public	enum MessageFrom {
		client,
		server,
	}
}
