/*
 * Field-less flag component in the Input context, where its presence alone is the data.
 */
using Entitas;

[Input]
public class CleanComponent : IComponent
{
}
