using System.Collections.Generic;

// A dropped box and the rewards packed in it.
namespace Common
{
	public class BoxInfo
	{
		public List<DesignRewardPack> design_reward_pack = new List<DesignRewardPack>();
	}
}
