<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/SysRoot/Top.aspx.cs" Inherits="ObteVel.QPProxyWeb.SysRoot.Top"%>
<%@ Register Src="~/Up15/MainHead.ascx" TagName="MainHead" TagPrefix="uc2" %>
<%@ Register Src="~/SysRoot/testWeb/uploadAndDown.ascx" TagName="MainHead" TagPrefix="ucd" %>
<%@ Register Src="~/SysRoot/testWeb/download.ascx" TagName="MainHead" TagPrefix="ucs" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">

<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server">
<title>无标题文档</title>
<link href="../css/style.css" rel="stylesheet" type="text/css" />
<link type="text/css" href="../ligerUI/skins/ligerui-icons.css" rel="stylesheet" />
<link type="text/css" href="../ligerUI/skins/Gray/css/all.css" rel="stylesheet" />

<style type="text/css">
 .mycss
 {
 	color:#333333;background-image:url('../ligerUI/skins/Aqua/images/panel/body-bgcolor.gif');background-repeat:repeat-x;background-color:#a4bed4;
 	}
 
</style>
<script type="text/javascript" >
    function LoadMessage()
    {   
        return;
    }
</script>
</head>
<body ><div   id="mydiv"  style="height:43px; width:100%;overflow:hidden">
<asp:Label ID="lblBuiChange" runat="server" Visible="false"></asp:Label>


<% if( ObteVel.QPProxyWeb.SysRoot.Top.ShowHeadMenu( ) )
{ %>
<div id="Div10" class="headMenu" style="font-size: 14px">
<% }else{ 
if( ObteVel.QPProxyWeb.SysRoot.Top.ShowPlainHeadMenu( ) )
{ 
%>
<div id="Div1" class="headMenuwu" style="font-size: 14px">
<% }else{ %>
<div id="Div11" class="headMenuwu" style="diplay:none;font-size: 14px">
<% } } %>

 
<div style="float: left; padding-top: 4px; padding-left: 10px; font-weight: bold">
    <uc2:MainHead ID="MainHead1" runat="server" />
</div>

<div style="width: 300px; height: 40px; line-height: 40px; padding-left: 10px; margin-left: 25px">

 <asp:Label ID="lblBuiCaption" runat="server"></asp:Label>
</div>
     </div>
     <div style="clear:both"></div>
     <div style=" width:100%; height:30px; float:left; overflow:hidden;" class="mycss">
            <table width="100%" border="0" cellspacing="0" cellpadding="0">
                <tr>
                
                    <td width="2%" rowspan="2">
                        <div style="padding-left: 10px; padding-top: 2px">
                            <img id="userkkk" src="/ligerUI/skins/ligerui-icons.gif" alt="" align="absmiddle" onmouseover="(this.src ='../ligerUI/skins/Gray/images/icons/user2.gif')"
                                onmouseout="(this.src ='../ligerUI/skins/ligerui-icons.gif')" />
                        </div>
                      </td>
                    <td width="70%" rowspan="2" style="padding-left: 10px">
                     
                
                        <asp:Label ID="lblName" runat="server"></asp:Label>(<asp:Label 
                            ID="lblRoleName" runat="server"></asp:Label>
                        
                        
                        )
                        
                        <div class="blockid"  id="topbackid1800301" onmouseover="onHelpTopMouseOver(this,'BG08','1')"
                            onmouseout="onHelpTopMouseOut(this,'BG08','1')">
                            <span onclick="onHelpTopBarClick('BG08',1)">帐号信息</span></div>
                       </td>
                </tr>
                
            </table>
                
                </div>
        
        
<div style="border: 1px #f6a828 solid; vertical-align: middle; margin-top: 1px; margin-bottom: 3px">
    <div class="topsysBar">
        <ul>
            <asp:Literal ID="ltrlThird" runat="server"></asp:Literal>
        </ul>
    </div>
    <div class="Navilist" style="width:100%">
        <div class="clear">
        </div>
    </div>
    <div style="clear: both">
    </div>
    <div class="NaviMenu">
        <asp:Literal ID="ltrFirst" runat="server"></asp:Literal>
    </div>
    <div class="topimgheng">
    </div>
</div>

    <%--加居中层将title根据页面宽度切换--%>
      <%if (IsExistQX)
          { %>   
          <div class="third" style="text-align:center; border-bottom:solid 2px #f0a02f;" >
                  <div style="width:800px;">     
                        <div id="thirdCode" class="third">
                      <div class="boded">
                            <ul >
                                <asp:Literal ID="ltrSecond" runat="server"></asp:Literal>
                            </ul>
                        </div>
                    </div>
                   </div>
              </div> 
          <% } %>

                
<script type="text/javascript">

 $(document).ready(function() {
      var mywidth = ($(document).width()/2)-400;
      $(".boded").css("padding-left",mywidth);
      
      
      
      var vac = $(".Navilist").css("height");
      if(vac=="auto")
      {
      $(".Active").click(function(event) {
          var msgid = $(this).parents().parents().prev();
          msgid.attr("class","trClassing");

            if ($(".Navilist").css("height") != "auto") {
                $(".Navilist").css("height", "auto")
            }
           
           $("#navId").css("cursor","");
           $(".third").css("padding-top","8px");

          
      });
     }
      
     
    $(".Down").click(function(event) {
        
           var msgid = $(this).parents().parents().prev();
          msgid.attr("class","noTrClassing");

            if ($(".Navilist").height() <= 60) {
                $(".Navilist").height(30);
            }
            if ($(".Navilist").height() > 40) {
              $("#navId").css("cursor", "se-resize");
          }
          else {
              $("#navId").css("cursor", "");
              ;
          }
           $(".third").css("padding-top","8px");

          
      });
 });


   
    $("#navId").toggle(function() {
      $(this).css("cursor", "");

        $(".Navilist").css("height", "auto");
         $(".boded").addClass("aaa");
        
    },
  function() {
      $(this).css("cursor", "");
      $(".Navilist").height(30);
      $(".boded").removeClass("aaa");
      $(".ToggleBtn").hover(function() {
      
        $(".Active").attr("title","展开所有菜单");
        $(".Down").attr("title","收缩所有菜单");     
      },
     function() {
         $(".Active").attr("title","展开菜单");
        $(".Down").attr("title","收缩菜单");     
     });
  }
  );
</script>
</div>
</body>
</html>
