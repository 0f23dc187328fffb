<?xml version="1.0" encoding="utf-8"?>
<!-- AHV report: per AHV institution, the AHV and ALV incomes of every salary, with totals. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:fo="http://www.w3.org/1999/XSL/Format">
  <xsl:include href="page-attributes.xsl"/>
  <xsl:include href="text-attributes.xsl"/>
  <xsl:include href="Common.xsl"/>

  <xsl:variable name="messages" select="document('AhvReport-messages.xml')/*"/>

  <xsl:template name="content">
    <xsl:call-template name="header"/>
    <xsl:call-template name="institution-report">
      <xsl:with-param name="kind" select="'AHV-AVS'"/>
      <xsl:with-param name="fig1" select="'AHV-AVS-Income'"/>
      <xsl:with-param name="fig2" select="'ALV-AC-Income'"/>
    </xsl:call-template>
  </xsl:template>
</xsl:stylesheet>
