/* Stand-in for the iOS side of the Unity game: the one native function that src/ calls outside
   #if UNITY_IOS. .NET resolves DllImport("__Internal") to lib__Internal.so beside the assemblies. */
#include <stdio.h>

void _SendDidTapOnProVersion(void)
{
	printf("_SendDidTapOnProVersion\n");
	fflush(stdout);
}
