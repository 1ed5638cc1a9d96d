// The maker's helpers namespace, which ArenaModel.cs imports; none of its members is used here.
namespace com.nplay.helpers
{
}
