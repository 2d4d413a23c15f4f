/*
 * Renders the selected modifiers of a set of groups as a dense list, nesting itself for groups
 * that hang off selected items. When nothing is selected in any group, it shows only a centred
 * info alert. Otherwise each selected item yields, for each of its modifiers, a ModifierComponent
 * row. After each row come buttons for the item's nested groups whose minimum is unmet, and a
 * ModifiersComponent one Level deeper for those nested groups. Row changes reach
 * ModifierGroupChangedHandler with the group's index, while nested-list changes are written back
 * onto the item.
 */
using static Dorroza.Shell.Resources;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Dorroza.Shell.Views.Components.Modify;

public partial class ModifiersComponent
{
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // Summed selected counts decide the branch. For example, counts 0 and 0 show the alert,
        // while 0 and 2 show the list. An empty ModifierGroups also sums to 0 and shows the alert.
        if (ModifierGroups.Sum(i => i.SelectedCount) == 0)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "style", "text-align: center; margin: 50% auto;");
            __builder.OpenComponent<MudBlazor.MudAlert>(2);
            __builder.AddAttribute(3, "Severity", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Severity>(global::MudBlazor.Severity.Info));
            __builder.AddAttribute(4, "Variant", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Variant>(global::MudBlazor.Variant.Outlined));
            __builder.AddAttribute(5, "ContentAlignment", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.HorizontalAlignment>(global::MudBlazor.HorizontalAlignment.Center));
            __builder.AddAttribute(6, "Class", "d-inline-flex");
            __builder.AddAttribute(7, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
            {
                __builder2.AddContent(8, Dorroza.Shell.Resources.Modify.NoModifiersSelected);
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
        }
        else
        {
            __builder.OpenComponent<MudBlazor.MudList<string>>(9);
            __builder.AddAttribute(10, "Dense", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
            __builder.AddAttribute(11, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
            {
                for (var groupIndex = 0; groupIndex < ModifierGroups.Count; groupIndex++)
                {
                    // Per-iteration copy of the group index for the row callback. Capturing
                    // groupIndex itself would leave every callback reading the final loop value,
                    // which is past the end of the list.
                    var loopindex = groupIndex;
                    foreach (var item in ModifierGroups[loopindex].Items)
                    {
                        if (item.Selected)
                        {
                            // The row, the nested-group buttons and the nested list all sit inside
                            // this per-modifier loop. So an item with two modifiers emits its
                            // nested-group buttons and nested list after each of its two rows.
                            foreach (var modifier in item.Modifiers)
                            {
                                __builder2.OpenComponent<Dorroza.Shell.Views.Components.Modify.ModifierComponent>(12);
                                __builder2.AddAttribute(13, "Modifier", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Dorroza.Shell.Models.ModifyViews.SelectedModifierView>(modifier));
                                __builder2.AddAttribute(14, "Item", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Dorroza.Shell.Models.ModifyViews.ModifierGroupItemView>(item));
                                // A row change replaces ModifierGroups[loopindex] in
                                // ModifierGroupChangedHandler, which then raises this level's
                                // ModifierGroupsChanged.
                                __builder2.AddAttribute<Dorroza.Shell.Models.ModifyViews.ModifierGroupView>(15, "ModifierGroupChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Dorroza.Shell.Models.ModifyViews.ModifierGroupView>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Dorroza.Shell.Models.ModifyViews.ModifierGroupView>(this, (Dorroza.Shell.Models.ModifyViews.ModifierGroupView e) => ModifierGroupChangedHandler(loopindex, e))));
                                __builder2.AddAttribute(16, "ModifierGroup", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Dorroza.Shell.Models.ModifyViews.ModifierGroupView>(ModifierGroups[loopindex]));
                                // Rows get this component's own Level, while the nested list gets
                                // Level + 1, so rows inside a nested group carry the deeper level.
                                __builder2.AddAttribute(17, "Level", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<int>(Level));
                                __builder2.CloseComponent();
                                __builder2.OpenComponent<MudBlazor.MudDivider>(18);
                                __builder2.CloseComponent();

                                foreach (var group in item.ModifierGroups)
                                {
                                    // Only groups with a Min set and MinimumSatisfied false get a
                                    // button. A group without Min never gets one, whatever
                                    // MinimumSatisfied reports.
                                    if (group.Min != null && !group.MinimumSatisfied)
                                    {
                                        __builder2.OpenComponent<MudBlazor.MudListItem<string>>(19);
                                        __builder2.AddAttribute(20, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
                                        {
                                            __builder3.OpenElement(21, "div");
                                            __builder3.AddAttribute(22, "style", "margin: 0 8px 0 8px;");
                                            __builder3.OpenComponent<MudBlazor.MudButton>(23);
                                            __builder3.AddAttribute(24, "Variant", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Variant>(global::MudBlazor.Variant.Outlined));
                                            __builder3.AddAttribute(25, "Color", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Color>(global::MudBlazor.Color.Secondary));
                                            __builder3.AddAttribute<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(26, "OnClick", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, async (e) =>
                                            {
                                              // group is the foreach variable, which C# scopes to
                                              // each iteration. So each button opens
                                              // EditGroupAsync for its own nested group, not for
                                              // the last one in the loop.
                                              await EditGroupAsync(group);
                                            })));
                                            __builder3.AddAttribute(27, "Size", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Size>(global::MudBlazor.Size.Small));
                                            __builder3.AddAttribute(28, "StartIcon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M1 21h22L12 2 1 21zm12-3h-2v-2h2v2zm0-4h-2v-4h2v4z\"/>");
                                            __builder3.AddAttribute(29, "FullWidth", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
                                            __builder3.AddAttribute(30, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
                                            {
                                                // The button is labelled with the nested group's
                                                // Name.
                                                __builder4.AddContent(31, group.Name);
                                            }
                                            ));
                                            __builder3.CloseComponent();
                                            __builder3.CloseElement();
                                        }
                                        ));
                                        __builder2.CloseComponent();
                                        __builder2.AddMarkupContent(32, "\n                                ");
                                        __builder2.OpenComponent<MudBlazor.MudDivider>(33);
                                        __builder2.CloseComponent();
                                    }
                                }

                                // Recursion stops at items with no nested groups. A nested level
                                // with nothing selected still renders and shows its own
                                // no-selection alert.
                                if (item.ModifierGroups.Any())
                                {
                                    __builder2.OpenComponent<Dorroza.Shell.Views.Components.Modify.ModifiersComponent>(34);
                                    __builder2.AddAttribute(35, "Level", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<int>(Level + 1));
                                    __builder2.AddAttribute(36, "ModifierGroups", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<List<Dorroza.Shell.Models.ModifyViews.ModifierGroupView>>(item.ModifierGroups));
                                    // Writes the changed list back onto item.ModifierGroups and
                                    // re-renders this component as the callback's receiver. It
                                    // does not raise this level's ModifierGroupsChanged.
                                    __builder2.AddAttribute<List<Dorroza.Shell.Models.ModifyViews.ModifierGroupView>>(37, "ModifierGroupsChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<List<Dorroza.Shell.Models.ModifyViews.ModifierGroupView>>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<List<Dorroza.Shell.Models.ModifyViews.ModifierGroupView>>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => item.ModifierGroups = __value, item.ModifierGroups))));
                                    __builder2.CloseComponent();
                                }
                            }
                        }
                    }
                }
            }
            ));
            __builder.CloseComponent();
        }
    }
}
